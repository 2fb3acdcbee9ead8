/*
 * Plays the press and unpress sounds as one-shots on one AudioSource, reached by buttons through
 * the frame's buttonAudioSceneComponent member.
 */
using VallezaFramework;
using UnityEngine;

public class ButtonAudioSceneComponent : SceneComponent
{
	public AudioSource audioSource;
	public AudioClip buttonPressAudio;
	public AudioClip buttonUnpressAudio;

	public override void StartComponent()
	{
	}

	[AddListenerEvent]
	public void PlayButtonPressAudio()
	{
		audioSource.PlayOneShot(buttonPressAudio);
	}

	[AddListenerEvent]
	public void PlayButtonUnpressAudio()
	{
		audioSource.PlayOneShot(buttonUnpressAudio);
	}

	public override void EndComponent()
	{
	}
}
