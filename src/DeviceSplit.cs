/*
 * Runs the device-split window. Init raises the tooltip labels of eight named scene entities,
 * attaches the Return button handlers, resets the deviceSplitSceneComponent and sets it to index
 * 0. Hiding moves those labels back to one common height, detaches the handlers, and stops then
 * resets the split component. The Return button works as in the other menus: a release while still
 * focused or touched plays a sound, waits 245 ms and switches to PracticeMode. DeviceSplitEntity
 * is a separate serializable record of names, default position and rotation, and an audio name.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.Experimental.UI;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceSplit:BaseWindow
{
    private GameObject _return;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;
    public override void Init()
    {
        // Labels are moved before the handlers are attached and before the split component is
        // reset.
        SplitEnter();
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOn.AddListener(OnReturnEnter);
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOff.AddListener(OnReturnExit);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnPress.AddListener(OnReturnPressed);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnRelease.AddListener(OnReturnRelease);
        // Press and release come from both the Interactable receivers above and the
        // PressableButtonHoloLens2, so both sources reach the same handlers.
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.AddListener(OnReturnRelease);
        // Resets the scene component first; SetDeviceSplit(0) then selects index 0. OnViewHide
        // makes the same DeviceSplitInit call after StopDeviceSplit.
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.DeviceSplitInit();
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.SetDeviceSplit(0);
    }

    protected override void InitView()
    {    
        // Three components come from the one "Return" object; the two images are found by their
        // own names.
        BindUi(ref _return, "Return");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
    }

    /// <summary>
    /// Left empty because handlers are attached in Init and removed in OnViewHide.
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
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnReturnRelease()
    {
        // Releasing after the pointer has left the button and no hand touches it returns here, so
        // nothing happens.
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The switch to PracticeMode happens 245 ms after the unpress sound starts.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(PracticeMode));
    }

    private void OnReturnClick()
    {

    }
    
    public override  void OnViewHide()
    {
        // Labels are restored before base hiding and listener removal, so SplitExit undoes what
        // SplitEnter did in Init.
        SplitExit();
        base.OnViewHide();
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOn.RemoveListener(OnReturnEnter);
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOff.RemoveListener(OnReturnExit);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnPress.RemoveListener(OnReturnPressed);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnRelease.RemoveListener(OnReturnRelease);
        // Each removal must match an AddListener call in Init; UnityEvent keeps duplicates, so one
        // left attached would fire twice after a second Init.
        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);
        // Stops the split, then makes the same DeviceSplitInit call that Init makes first.
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.StopDeviceSplit();
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.DeviceSplitInit();
    }
    //拆分进入状态
    private void SplitEnter()
    {
        //上：维护工具架
        var curvedCanvasTransform = this.GetEntity<Transform>("shzt_loutToolTip");
        // Each tooltip entity must have a child at index 0 that itself has a child at index 1;
        // GetChild throws if either is missing. The object moved is that grandchild, not the
        // entity.
        var curvedCanvasTransformChildTransform = curvedCanvasTransform.GetChild(0).GetChild(1);
        // Only y differs between labels, while x and z are identical for all eight here and in
        // SplitExit. For this label, y rises from 0.1205738 after SplitExit to 0.4405738, an
        // increase of 0.32 in local units.
        curvedCanvasTransformChildTransform.localPosition = new Vector3(0.00003159023f, 0.4405738f, -0.002719105f);
        
        //巅： 电容
        var curvedCanvasTransform1 = this.GetEntity<Transform>("DRToolTip");
        var curvedCanvasTransformChildTransform1 = curvedCanvasTransform1.GetChild(0).GetChild(1);
        // At 0.54 this is the highest of the eight heights; the last label, at 0.18, is the
        // lowest.
        curvedCanvasTransformChildTransform1.localPosition = new Vector3(0.00003159023f, 0.54f, -0.002719105f);

        //第三：RK
        var curvedCanvasTransform2 = this.GetEntity<Transform>("RKToolTip");
        var curvedCanvasTransformChildTransform2 = curvedCanvasTransform2.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform2.localPosition = new Vector3(0.00003159023f, 0.42f, -0.002719105f);

        //第四：BWC
        var curvedCanvasTransform3 = this.GetEntity<Transform>("BWCToolTip");
        var curvedCanvasTransformChildTransform3 = curvedCanvasTransform3.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform3.localPosition = new Vector3(0.00003159023f, 0.28f, -0.002719105f);

        //第5：办公操作台
        var curvedCanvasTransform4 = this.GetEntity<Transform>("shzt_banccToolTip");
        var curvedCanvasTransformChildTransform4 = curvedCanvasTransform4.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform4.localPosition = new Vector3(0.00003159023f, 0.24f, -0.002719105f);

        //第6：WLJK
        var curvedCanvasTransform5 = this.GetEntity<Transform>("WLJKToolTip");
        var curvedCanvasTransformChildTransform5 = curvedCanvasTransform5.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform5.localPosition = new Vector3(0.00003159023f, 0.30f, -0.002719105f);

        //第7：DB
        var curvedCanvasTransform6 = this.GetEntity<Transform>("DBToolTip");
        var curvedCanvasTransformChildTransform6 = curvedCanvasTransform6.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform6.localPosition = new Vector3(0.00003159023f, 0.31f, -0.002719105f);

        //第八：bdc
        var curvedCanvasTransform7 = this.GetEntity<Transform>("shzt_bdcToolTip");
        var curvedCanvasTransformChildTransform7 = curvedCanvasTransform7.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform7.localPosition = new Vector3(0.00003159023f, 0.18f, -0.002719105f);
    }
    /// <summary>
    /// Sets all eight labels to the same y of 0.1205738, whatever height SplitEnter gave each one.
    /// A tooltip added to SplitEnter needs a matching entry here, or it stays raised after the
    /// window hides.
    /// </summary>
    private void SplitExit()
    {
        //上：维护工具架
        var curvedCanvasTransform = this.GetEntity<Transform>("shzt_loutToolTip");
        var curvedCanvasTransformChildTransform = curvedCanvasTransform.GetChild(0).GetChild(1);
        // The x and z values match SplitEnter, so only the label's height changes between the two
        // states.
        curvedCanvasTransformChildTransform.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);
        
        //巅： 电容
        var curvedCanvasTransform1 = this.GetEntity<Transform>("DRToolTip");
        var curvedCanvasTransformChildTransform1 = curvedCanvasTransform1.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform1.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);

        //第三：RK
        var curvedCanvasTransform2 = this.GetEntity<Transform>("RKToolTip");
        var curvedCanvasTransformChildTransform2 = curvedCanvasTransform2.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform2.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);

        //第四：BWC
        var curvedCanvasTransform3 = this.GetEntity<Transform>("BWCToolTip");
        var curvedCanvasTransformChildTransform3 = curvedCanvasTransform3.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform3.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);

        //第5：办公操作台
        var curvedCanvasTransform4 = this.GetEntity<Transform>("shzt_banccToolTip");
        var curvedCanvasTransformChildTransform4 = curvedCanvasTransform4.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform4.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);

        //第6：WLJK
        var curvedCanvasTransform5 = this.GetEntity<Transform>("WLJKToolTip");
        var curvedCanvasTransformChildTransform5 = curvedCanvasTransform5.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform5.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);

        //第7：DB
        var curvedCanvasTransform6 = this.GetEntity<Transform>("DBToolTip");
        var curvedCanvasTransformChildTransform6 = curvedCanvasTransform6.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform6.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);

        //第八：bdc
        var curvedCanvasTransform7 = this.GetEntity<Transform>("shzt_bdcToolTip");
        var curvedCanvasTransformChildTransform7 = curvedCanvasTransform7.GetChild(0).GetChild(1);
        curvedCanvasTransformChildTransform7.localPosition = new Vector3(0.00003159023f, 0.1205738f, -0.002719105f);
    }
}
/// <summary>
/// [Serializable] lets Unity store instances of this record inside serialized fields and lists.
/// </summary>
[Serializable]
public class DeviceSplitEntity
{
    public string deviceEntityName;

    public string deviceToolTipEntityName;

    /// <summary>
    /// A list of entity names, separate from the single name in deviceEntityName.
    /// </summary>
    public List<string> highEntityNameList;
    
    /// <summary>
    /// Position and rotation are both held as plain Vector3 values.
    /// </summary>
    public  Vector3 defaultPosition;

    public  Vector3 defaultRotation;

    public string audioName;
}
