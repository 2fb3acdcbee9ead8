/*
 * Builds the whole scene as blank objects under one root, named as the windows' BindUi calls and
 * the scene components' entity lookups expect. Windows go in hidden, with their buttons shown
 * inside them. ListenerFrameComponent searches hidden objects too, so it can register every window
 * and then show PracticeMode. Entities and tooltips follow, and the breakdown parts are wired last
 * with their narration clips.
 */
using System;
using System.Collections.Generic;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VallezaFramework;

/// <summary>
/// The scene as blank placeholders, under the names that the scripts bind and look up.
/// </summary>
public static class Scene
{
    /// <summary>
    /// One list item is made per name, so DeviceNameSelect.Start, which reads deviceNameList[i] for
    /// each item, finds a name for every item.
    /// </summary>
    public static readonly string[] DeviceNames = { "维护工具架", "电容", "办公操作台" };

    static readonly string[] ToolTips = { "shzt_lout", "DR", "RK", "BWC", "shzt_bancc", "WLJK", "DB", "shzt_bdc" };

    // Each entity with the object it sits under ("": the root; null: the root, hidden) and the component asked of it.
    static readonly (string name, string parent, Type component)[] Entities =
    {
        ("shzt_fal_3", "", null), ("shzt_lout", "", null), ("shzt_neic_r", "", null), ("shzt_waik_r", "", null),
        ("tx1", null, null), ("tx1_1", "tx1", typeof(Animator)), ("tx2", null, typeof(ParticleSystem)),
        ("tx3", null, typeof(Animator)), ("tx4", null, null), ("tx4_1", "tx4", typeof(Animator)),
        ("tx5", null, null), ("tx5_1", "tx5", typeof(Animator)), ("tx5_11", null, null),
        ("tx6", null, null), ("tx61", "tx6", typeof(Animator)), ("tx7", null, typeof(ParticleSystem)),
        ("tx8", null, null), ("tx81", "tx8", typeof(Animator)), ("tx9", null, null), ("tx91", "tx9", typeof(Animator)),
        ("tx911", null, null), ("tx10", null, null), ("tx101", "tx10", typeof(ParticleSystem)),
        ("tx11", null, null), ("tx111", "tx11", typeof(ParticleSystem)),
    };

    public static GameObject Build()
    {
        // The root carries the frame and the three scene components, so GetEntity and
        // DisplayEntity, which search from the frame, reach every object added under it.
        var root = new GameObject("Scene", typeof(ListenerFrameComponent), typeof(NormalRunSceneComponent), typeof(DeviceSplitSceneComponent), typeof(ButtonAudioSceneComponent));
        var buttonAudio = root.GetComponent<ButtonAudioSceneComponent>();
        buttonAudio.audioSource = root.AddComponent<AudioSource>();
        buttonAudio.buttonPressAudio = Clip("press", 0.2f);
        buttonAudio.buttonUnpressAudio = Clip("unpress", 0.2f);

        var practiceMode = Window<PracticeMode>(root);
        // The DeviceRun and DeviceSplit buttons share names with windows. BindUi searches only
        // below its own window, so PracticeMode binds the buttons and not the windows.
        Button(practiceMode, "DeviceRun");
        Button(practiceMode, "DeviceSplit");
        var deviceRun = Window<DeviceRun>(root);
        Button(deviceRun, "NormalRun");
        Button(deviceRun, "Structure");
        Button(deviceRun, "Return");
        var normalRun = Window<NormalRun>(root);
        Button(normalRun, "Return");
        Button(normalRun, "Gas", "GasHighLight");
        Button(normalRun, "Liquid", "LiquidHighLight");
        var structure = Window<Structure>(root);
        Button(structure, "Return");
        // All three items get the same name, DeviceSure, so a gesture picks one by position, as in
        // "click DeviceSure 2".
        var list = Add("DeviceList", structure, true, typeof(DeviceNameSelect));
        list.GetComponent<DeviceNameSelect>().deviceNameList.AddRange(DeviceNames);
        foreach (var _ in DeviceNames)
        {
            var item = Add("DeviceSure", list, true, typeof(ChildBaseWindowGenerateScripts), typeof(DeviceNameSelectItem));
            Interactable(item);
            Add("DeviceSelect", item, false, typeof(Image));
            Add("DeviceUnSelect", item, true, typeof(Image));
            Add("DeviceContent", item, true, typeof(TextMeshProUGUI));
        }
        Button(Window<DeviceSplit>(root), "Return");

        var entities = new Dictionary<string, GameObject> { [""] = root };
        foreach (var (name, parent, component) in Entities)
        {
            var types = component == null ? Type.EmptyTypes : new[] { component };
            // Only an entity with a null parent goes in hidden; children go in shown but stay
            // unseen until their parent is shown. A parent must be listed before its children or
            // this lookup throws KeyNotFoundException: tx1_1 finds tx1, which was added just
            // before it.
            entities[name] = Add(name, entities[parent ?? ""], parent != null, types);
        }
        foreach (var toolTip in ToolTips)
        {
            // For DR this makes a hidden DRToolTip under the root holding a shown CurvedCanvas
            // with Background and DRLabel, so showing DRToolTip shows the whole group.
            var canvas = Add("CurvedCanvas", Add(toolTip + "ToolTip", root, false), true);
            Add("Background", canvas, true);
            Add(toolTip + "Label", canvas, true).transform.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);
        }

        var deviceSplit = root.GetComponent<DeviceSplitSceneComponent>();
        deviceSplit.audioSource = root.AddComponent<AudioSource>();
        foreach (var (part, seconds) in new[] { ("DR", 3f), ("RK", 4f), ("BWC", 5f) })
        {
            Add(part, root, true);
            Add(part + "HighLight", root, false);
            // The clip's name equals audioName, which is how SetDeviceSplit finds it, and its
            // length sets the step: RK's 4 s clip holds 176400 samples at 44100 Hz and gives a 4 s
            // task.
            deviceSplit.audioClipList.Add(Clip(part + "Narration", seconds));
            deviceSplit.deviceSplitEntityList.Add(new DeviceSplitEntity
            {
                deviceEntityName = part,
                deviceToolTipEntityName = part + "ToolTip",
                highEntityNameList = new List<string> { part + "HighLight" },
                audioName = part + "Narration",
            });
        }
        return root;
    }

    static GameObject Add(string name, GameObject parent, bool shown, params Type[] components)
    {
        var obj = new GameObject(name, components);
        obj.transform.SetParent(parent.transform);
        obj.SetActive(shown);
        return obj;
    }

    static GameObject Window<T>(GameObject root) where T : BaseWindow => Add(typeof(T).Name, root, false, typeof(BaseWindowGenerateScripts), typeof(T));

    // A button: Interactable with focus and press receivers, PressableButtonHoloLens2, and its images.
    static void Button(GameObject window, string name, params string[] hiddenImages)
    {
        var button = Add(name, window, true, typeof(PressableButtonHoloLens2));
        Interactable(button);
        Add(name + "Select", button, false, typeof(Image));
        Add(name + "NoSelect", button, true, typeof(Image));
        foreach (var image in hiddenImages)
        {
            Add(image, button, false, typeof(Image));
        }
    }

    static void Interactable(GameObject obj)
    {
        var interactable = obj.AddComponent<Interactable>();
        // Receiver order is fixed, focus at index 0 and press at index 1, because
        // MRTKButtonListener and Host cast by index and a swap throws InvalidCastException.
        interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnFocusReceiver() });
        interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnPressReceiver() });
    }

    /// <summary>
    /// Mono silence at 44100 Hz; 0.2 s gives 8820 samples and a clip length of 0.2 s.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
