/*
 * Structure window with one Return button. Focus swaps its Select and NoSelect images, and press
 * plays the press sound. A release that still has focus or touch plays the unpress sound, waits
 * 245 ms, hides this window and shows PracticeMode. Listeners are added at each show in Init and
 * removed at each hide.
 */
using System;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Structure view: holds the device list (DeviceNameSelect) and a Return button to PracticeMode.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class Structure:BaseWindow
{
    //返回按钮
    private Interactable _returnInteractable;
    /// <summary>
    /// Bound by name in InitView; the Interactable and the pressable button both sit on the object
    /// named Return.
    /// </summary>
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;

    public override void Init()
    {
        MRTKButtonListener.AddListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
    }

    protected override void InitView()
    {
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
    }

    protected override void InitListener()
    {
        
    }

    //返回按钮
    private void OnReturnEnter()
    {
        DisPlayObj(true,_returnSelect);
        DisPlayObj(false,_returnNoSelect);
    }
    private void OnReturnExit()
    {
        DisPlayObj(false,_returnSelect);
        DisPlayObj(true,_returnNoSelect);
    }
    private void OnReturnPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnReturnRelease()
    {
        // Without focus or touch the release is ignored, so no sound plays and the view stays.
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(PracticeMode));
    }

    public override void OnViewHide()
    {
        base.OnViewHide();
        // Removes exactly what Init added, so the next show starts from one fresh set.
        MRTKButtonListener.RemoveListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
    }
}
