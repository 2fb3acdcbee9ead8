using System.Collections.Generic;
using VallezaFramework;
using UnityEngine;

/// <summary>
/// The part-by-part breakdown: each part's tooltip and highlights are shown while its narration
/// plays, then the next part follows.
/// </summary>
public class DeviceSplitSceneComponent : SceneComponent
{
	public List<DeviceSplitEntity> deviceSplitEntityList = new List<DeviceSplitEntity>();
	public List<AudioClip> audioClipList = new List<AudioClip>();
	public AudioSource audioSource;

	public override void StartComponent()
	{
	}

	[AddListenerEvent]
	void DeviceSplitInit()
	{
		foreach (var entity in deviceSplitEntityList)
		{
			var deviceTransform = GetEntity<Transform>(entity.deviceEntityName);
			deviceTransform.localPosition = entity.defaultPosition;
			deviceTransform.localEulerAngles = entity.defaultRotation;
			DisplayEntity(false, entity.deviceToolTipEntityName);
			DisplayEntity(false, entity.highEntityNameList.ToArray());
		}
	}

	[AddListenerEvent]
	void SetDeviceSplit(int index)
	{
		// After the last part the breakdown ends.
		if (index >= deviceSplitEntityList.Count)
			return;
		var entity = deviceSplitEntityList[index];
		DisplayEntity(true, entity.deviceToolTipEntityName);
		DisplayEntity(true, entity.highEntityNameList.ToArray());
		audioSource.clip = audioClipList.Find(clip => clip.name == entity.audioName);
		audioSource.Play();
		// The step lasts as long as its narration; StopDeviceSplit deletes it by this name.
		AddTask("DeviceSplit", audioSource.clip.length, 1, null, null, () =>
		{
			DisplayEntity(false, entity.highEntityNameList.ToArray());
			SetDeviceSplit(index + 1);
		});
	}

	[AddListenerEvent]
	void StopDeviceSplit()
	{
		DeleteTask("DeviceSplit");
		audioSource.Stop();
	}

	public override void EndComponent()
	{
	}
}
