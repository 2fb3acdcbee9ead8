/*
 * Runs a menu window with three HoloLens buttons, NormalRun, Structure and Return, each of which
 * opens another window. Gaining focus shows a button's Select image and hides its NoSelect image,
 * and a press plays a sound. A release, if the button still has focus or is touched, plays an
 * unpress sound, waits 245 ms, hides this window and shows NormalRun, Structure or PracticeMode.
 * Init attaches every handler and OnViewHide detaches the same ones, so the two must change
 * together. InitView must run before Init, because Init reads the components it binds.
 */
using System;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.Experimental.UI;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceRun:BaseWindow
{
  
    private GameObject _normalRun;
    private Interactable _normalRunInteractable;
    private PressableButtonHoloLens2 _normalRunPressableButtonHoloLens2;
    private Image _normalRunSelect;
    private Image _normalRunNoSelect;
    private GameObject _structure;
    private Interactable _structureInteractable;
    private PressableButtonHoloLens2 _structurePressableButtonHoloLens2;
    private Image _structureSelect;
    private Image _structureNoSelect;
    
    //返回按钮
    private GameObject _return;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;
    /// <summary>
    /// Each Interactable is expected to hold a focus receiver at InteractableEvents[0] and a press
    /// receiver at [1]; a different order or receiver type makes these casts throw. Press and
    /// release are also taken from PressableButtonHoloLens2, so both event sources reach the same
    /// two handlers.
    /// </summary>
    public  override void Init()
    {
        ((InteractableOnFocusReceiver)_normalRunInteractable.InteractableEvents[0].Receiver).OnFocusOn.AddListener(OnNormalRunEnter);
        ((InteractableOnFocusReceiver)_normalRunInteractable.InteractableEvents[0].Receiver).OnFocusOff.AddListener(OnNormalRunExit);
        ((InteractableOnPressReceiver)_normalRunInteractable.InteractableEvents[1].Receiver).OnPress.AddListener(OnNormalRunPressed);
        ((InteractableOnPressReceiver)_normalRunInteractable.InteractableEvents[1].Receiver).OnRelease.AddListener(OnNormalRunRelease);
        _normalRunPressableButtonHoloLens2.ButtonPressed.AddListener(OnNormalRunPressed);
        _normalRunPressableButtonHoloLens2.ButtonReleased.AddListener(OnNormalRunRelease);
        
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOn.AddListener(OnReturnEnter);
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOff.AddListener(OnReturnExit);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnPress.AddListener(OnReturnPressed);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnRelease.AddListener(OnReturnRelease);
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.AddListener(OnReturnRelease);
        
        // The Structure button is wired through the MRTKButtonListener helper with enter, exit,
        // press and release callbacks in that order, instead of inline like the other two.
        MRTKButtonListener.AddListener(_structureInteractable, _structurePressableButtonHoloLens2,OnStructureEnter, OnStructureExit, OnStructurePressed, OnStructureRelease);
    }

    protected override void InitView()
    {    
        // Three components are read from the same "NormalRun" object, while the Select and
        // NoSelect images are separate objects found under their own names.
        BindUi(ref _normalRun, "NormalRun");
        BindUi(ref _normalRunInteractable, "NormalRun");
        BindUi(ref _normalRunPressableButtonHoloLens2, "NormalRun");
        BindUi(ref _normalRunSelect, "NormalRunSelect");
        BindUi(ref _normalRunNoSelect, "NormalRunNoSelect");
       
        BindUi(ref _structure, "Structure");
        BindUi(ref _structureInteractable, "Structure");
        BindUi(ref _structurePressableButtonHoloLens2, "Structure");
        BindUi(ref _structureSelect, "StructureSelect");
        BindUi(ref _structureNoSelect, "StructureNoSelect");
        
        BindUi(ref _return, "Return");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
    }

    /// <summary>
    /// Left empty because listeners are attached in Init and removed in OnViewHide instead.
    /// </summary>
    protected override void InitListener()
    {
        
    }

    //返回按钮
    private void OnReturnEnter()
    {
        // On focus the highlighted image replaces the plain one; OnReturnExit reverses both calls.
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
        // Only plays the sound; the window switch waits for the release.
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnReturnRelease()
    {
        // A release counts only if the pointer still focuses the button or a hand still touches
        // it. Moving off the button before letting go therefore returns here and cancels the
        // action.
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The window switch happens 245 ms after the unpress sound starts, not at once.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        // This window is hidden before PracticeMode is shown.
        ShowView(typeof(PracticeMode));
    }

    #region 结构点击事件

    private void OnStructureEnter()
    {
        DisPlayObj(true,_structureSelect);
        DisPlayObj(false,_structureNoSelect);
    }
    private void OnStructureExit()
    {
        DisPlayObj(false,_structureSelect);
        DisPlayObj(true,_structureNoSelect);
    }
    private void OnStructurePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnStructureRelease()
    {
        // Same focus-or-touch check as the Return button, so releasing off the button does
        // nothing.
        if (!_structureInteractable.HasFocus && !_structurePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // Same 245 ms wait as the other buttons before switching to the Structure window.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(Structure));
    }

    #endregion

    #region 正常运行界面
    private void OnNormalRunEnter()
    {
        // Same Select/NoSelect swap as the other two buttons.
        DisPlayObj(true,_normalRunSelect);
        DisPlayObj(false,_normalRunNoSelect);
    }
    private void OnNormalRunExit()
    {
        DisPlayObj(false,_normalRunSelect);
        DisPlayObj(true,_normalRunNoSelect);
    }

    private void OnNormalRunPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnNormalRunRelease()
    {
        // Same focus-or-touch check; passing it leads to the NormalRun window.
        if (!_normalRunInteractable.HasFocus && !_normalRunPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(NormalRun));
    }

    #endregion
    public override  void OnViewHide()
    {
        // Base hiding runs first, then every listener added in Init is removed.
        // UnityEvent.AddListener does not drop duplicates, so a listener left attached here would
        // fire twice after a second Init.
        base.OnViewHide();
        ((InteractableOnFocusReceiver)_normalRunInteractable.InteractableEvents[0].Receiver).OnFocusOn.RemoveListener(OnNormalRunEnter);
        ((InteractableOnFocusReceiver)_normalRunInteractable.InteractableEvents[0].Receiver).OnFocusOff.RemoveListener(OnNormalRunExit);
        ((InteractableOnPressReceiver)_normalRunInteractable.InteractableEvents[1].Receiver).OnPress.RemoveListener(OnNormalRunPressed);
        ((InteractableOnPressReceiver)_normalRunInteractable.InteractableEvents[1].Receiver).OnRelease.RemoveListener(OnNormalRunRelease);
        _normalRunPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnNormalRunPressed);
        _normalRunPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnNormalRunRelease);
        
        
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOn.RemoveListener(OnReturnEnter);
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOff.RemoveListener(OnReturnExit);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnPress.RemoveListener(OnReturnPressed);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnRelease.RemoveListener(OnReturnRelease);
        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);
        // Must receive the same callbacks as the MRTKButtonListener.AddListener call in Init so
        // that each one is matched and removed.
        MRTKButtonListener.RemoveListener(_structureInteractable, _structurePressableButtonHoloLens2,OnStructureEnter, OnStructureExit, OnStructurePressed, OnStructureRelease);
    }
}
