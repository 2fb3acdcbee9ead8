/*
 * Practice menu window with two buttons, DeviceRun and DeviceSplit, each with a pressable part and
 * Select and NoSelect images. InitView binds them by name once, at registration. Init adds each
 * button's listeners at every show, and OnViewHide removes them, so each show adds one set and
 * each hide takes it away. Focus swaps the images and press plays the press sound. A release that
 * still has focus or touch plays the unpress sound, waits, hides this window and shows the next
 * one.
 */
using System;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Practice menu, shown at start and by every Return: leads to the mode menu or the disassembly view.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class PracticeMode:BaseWindow
{
    private Interactable _deviceRunInteractable;
    private PressableButtonHoloLens2 _deviceRunPressableButtonHoloLens2;
    private Image _deviceRunSelect;
    private Image _deviceRunNoSelect;
    private Interactable _deviceSplitInteractable;
    private PressableButtonHoloLens2 _deviceSplitPressableButtonHoloLens2;
    private Image _deviceSplitSelect;
    private Image _deviceSplitNoSelect;

    /// <summary>
    /// Runs after InitView at every show, so the fields are already bound. The same pressed and
    /// release handlers go on both the Interactable and the pressable button.
    /// </summary>
    public override void Init()
    {
        MRTKButtonListener.AddListener(_deviceRunInteractable, _deviceRunPressableButtonHoloLens2, OnDeviceRunEnter, OnDeviceRunExit, OnDeviceRunPressed, OnDeviceRunRelease);
        MRTKButtonListener.AddListener(_deviceSplitInteractable, _deviceSplitPressableButtonHoloLens2, OnDeviceSplitEnter, OnDeviceSplitExit, OnDeviceSplitPressed, OnDeviceSplitRelease);
    }

    protected override void InitView()
    {
        BindUi(ref _deviceRunInteractable, "DeviceRun");
        BindUi(ref _deviceRunPressableButtonHoloLens2, "DeviceRun");
        BindUi(ref _deviceRunSelect, "DeviceRunSelect");
        BindUi(ref _deviceRunNoSelect, "DeviceRunNoSelect");

        BindUi(ref _deviceSplitInteractable, "DeviceSplit");
        BindUi(ref _deviceSplitPressableButtonHoloLens2, "DeviceSplit");
        BindUi(ref _deviceSplitSelect, "DeviceSplitSelect");
        BindUi(ref _deviceSplitNoSelect, "DeviceSplitNoSelect");
    }

    protected override void InitListener()
    {
        
    }

    #region 设备运行

    private void OnDeviceRunEnter()
    {
        DisPlayObj(true,_deviceRunSelect);
        DisPlayObj(false,_deviceRunNoSelect);
    }
    private void OnDeviceRunExit()
    {
        DisPlayObj(false,_deviceRunSelect);
        DisPlayObj(true,_deviceRunNoSelect);
    }
    private void OnDeviceRunPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnDeviceRunRelease()
    {
        // A release with neither focus nor touch, for example a release after unfocus, does
        // nothing: no sound plays and the view does not change.
        if (!_deviceRunInteractable.HasFocus && !_deviceRunPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The method is async void, so the event call returns at once, and the window stays shown,
        // listeners included, for the 245 ms before the switch.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        // Hiding first runs OnViewHide, which removes this window's listeners before DeviceRun is
        // activated and its Init runs.
        HideThisView();
        ShowView(typeof(DeviceRun));
    }

    #endregion

    #region 设备拆分

    private void OnDeviceSplitEnter()
    {
        DisPlayObj(true,_deviceSplitSelect);
        DisPlayObj(false,_deviceSplitNoSelect);
    }
    private void OnDeviceSplitExit()
    {
        DisPlayObj(false,_deviceSplitSelect);
        DisPlayObj(true,_deviceSplitNoSelect);
    }
    private void OnDeviceSplitPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnDeviceSplitRelease()
    {
        if (!_deviceSplitInteractable.HasFocus && !_deviceSplitPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(DeviceSplit));
    }

    #endregion

    /// <summary>
    /// The delegates passed here are new instances, but a delegate for the same method on the same
    /// object compares equal, so RemoveListener finds the ones Init added.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        MRTKButtonListener.RemoveListener(_deviceRunInteractable, _deviceRunPressableButtonHoloLens2, OnDeviceRunEnter, OnDeviceRunExit, OnDeviceRunPressed, OnDeviceRunRelease);
        MRTKButtonListener.RemoveListener(_deviceSplitInteractable, _deviceSplitPressableButtonHoloLens2, OnDeviceSplitEnter, OnDeviceSplitExit, OnDeviceSplitPressed, OnDeviceSplitRelease);
    }
}
