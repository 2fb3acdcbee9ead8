/*
 * Runs the normal-run step screen for a MixedReality Toolkit UI, with a return button and two step
 * buttons, liquid and gas. InitView binds the images and buttons by child name, and Init wires
 * gaze and touch handlers before asking the scene component to set the first state, with the
 * liquid button blinking. Releasing a step button hides it and starts that step's timed sequence
 * in NormalRunSceneComponent. That component calls back into SetLiquidHighLightState and
 * SetGasHighLightState to decide which button blinks and shows. OnViewHide removes the handlers
 * Init added and resets the scene.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class NormalRun : BaseWindow
{
	
	/// <summary>
	/// Each field is filled in InitView by BindUi from the child with the name given there; the
	/// GameObject, Interactable and PressableButtonHoloLens2 of one button all come from the same
	/// child, such as "Gas".
	/// </summary>
	GameObject _return;
	Interactable _returnInteractable;
	PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
	Image _returnSelect;
	Image _returnNoSelect;
	Image _gasNoSelect;
	Image _gasSelect;
	Image _gasHighLight;
	GameObject _gas;
	Interactable _gasInteractable;
	PressableButtonHoloLens2 _gasPressableButtonHoloLens2;
	Image _liquidNoSelect;
	Image _liquidSelect;
	Image _liquidHighLight;
	GameObject _liquid;
	Interactable _liquidInteractable;
	PressableButtonHoloLens2 _liquidPressableButtonHoloLens2;

	bool feedSelected = false;
	bool steamSelected = false;
	bool refluxSelected = false;


	/// <summary>
	/// 初始化View 必须的 通常是做一些初始化显示传参赋值等操作
	/// </summary>
	public override void Init()
	{
		((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOn.AddListener(OnReturnEnter);
		((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOff.AddListener(OnReturnExit);
		((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnPress.AddListener(OnReturnPressed);
		((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnRelease.AddListener(OnReturnRelease);
		// The casts above need the Return Interactable's event list to hold a focus receiver at
		// index 0 and a press receiver at index 1. The touch button's events feed the same
		// handlers, so both pointer clicks and direct touch work.
		_returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);
		_returnPressableButtonHoloLens2.ButtonReleased.AddListener(OnReturnRelease);

		// The liquid and gas buttons handle both gaze focus and touch presses through one helper,
		// while the return button is wired by hand above.
		MRTKButtonListener.AddListener(_liquidInteractable, _liquidPressableButtonHoloLens2, OnLiquidEnter, OnLiquidExit, OnLiquidPressed, OnLiquidRelease);
		MRTKButtonListener.AddListener(_gasInteractable, _gasPressableButtonHoloLens2, OnGasEnter, OnGasExit, OnGasPressed, OnGasRelease);

		// After OnInit, the liquid button is shown and blinking and the gas button is hidden.
		ListenerFrameComponent.Instance.normalRunSceneComponent.OnInit();

	}


	/// <summary>
	/// 用于初始化的一些操作和设置 主要用于绑定UI 和组件
	/// </summary>
	protected override void InitView()
	{
		base.BindUi(ref _return, "Return");
		base.BindUi(ref _returnInteractable, "Return");
		base.BindUi(ref _returnPressableButtonHoloLens2, "Return");
		base.BindUi(ref _returnSelect, "ReturnSelect");
		base.BindUi(ref _returnNoSelect, "ReturnNoSelect");
		base.BindUi(ref _gasNoSelect, "GasNoSelect");
		base.BindUi(ref _gasSelect, "GasSelect");
		base.BindUi(ref _gasHighLight, "GasHighLight");
		base.BindUi(ref _gas, "Gas");
		base.BindUi(ref _gasInteractable, "Gas");
		base.BindUi(ref _gasPressableButtonHoloLens2, "Gas");
		base.BindUi(ref _liquidNoSelect, "LiquidNoSelect");
		base.BindUi(ref _liquidSelect, "LiquidSelect");
		base.BindUi(ref _liquidHighLight, "LiquidHighLight");
		base.BindUi(ref _liquid, "Liquid");
		base.BindUi(ref _liquidInteractable, "Liquid");
		base.BindUi(ref _liquidPressableButtonHoloLens2, "Liquid");
	}

	/// <summary>
	/// Listeners are added in Init and removed in OnViewHide instead.
	/// </summary>
	protected override void InitListener()
	{
	}

	/// <summary>
	/// Focus swaps the two return images; OnReturnExit swaps them back.
	/// </summary>
	void OnReturnEnter()
	{
		DisPlayObj(true, _returnSelect);
		DisPlayObj(false, _returnNoSelect);
	}

	void OnReturnExit()
	{
		DisPlayObj(false, _returnSelect);
		DisPlayObj(true, _returnNoSelect);
	}

	/// <summary>
	/// A press only plays a sound; the action waits for the release.
	/// </summary>
	void OnReturnPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnReturnRelease()
	{
		// A release counts only while the pointer still focuses the button or a finger still
		// touches it, so dragging off before letting go does nothing.
		if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
			return;
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		// Waits 245 ms after the unpress sound starts, then swaps this view for PracticeMode.
		await UniTask.Delay(System.TimeSpan.FromMilliseconds(245));
		HideThisView();
		ShowView(typeof(PracticeMode));
	}

	void OnLiquidEnter()
	{
		// The false routine has no yield, so it stops the blink and shows LiquidNoSelect at once.
		// The lines below then override that, so they must come after it.
		liquidCoroutine = StartCoroutine(SetLiquidHighLightTask(false));
		DisPlayObj(true, _liquidSelect);
		DisPlayObj(false, _liquidNoSelect);
		DisPlayObj(false, _liquidHighLight);
	}

	void OnLiquidExit()
	{
		DisPlayObj(true, _liquidNoSelect);
		DisPlayObj(false, _liquidSelect);
		// Leaving focus restarts the blink loop.
		liquidCoroutine = StartCoroutine(SetLiquidHighLightTask(true));
	}

	void OnLiquidPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnLiquidRelease()
	{
		if (!_liquidInteractable.HasFocus && !_liquidPressableButtonHoloLens2.IsTouching)
			return;
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		await UniTask.Delay(System.TimeSpan.FromMilliseconds(245));
		ListenerFrameComponent.Instance.normalRunSceneComponent.EnterDrityWater();
		// Hiding the button stops the liquid step from being started again.
		DisPlayObj(false, _liquidPressableButtonHoloLens2.gameObject);
		DisPlayObj(false, _liquidSelect);
	}

	#region ListenerEvents/

	/// <summary>
	/// Called from the scene component. A true value starts the liquid blink, shows the liquid
	/// button and hides the gas one. A false value only stops the blink and leaves both buttons as
	/// they are.
	/// </summary>
	[AddListenerEvent]
	void SetLiquidHighLightState(bool isOn)
	{
		liquidCoroutine = StartCoroutine(SetLiquidHighLightTask(isOn));
		if (isOn)
		{
			DisPlayObj(true, _liquidPressableButtonHoloLens2.gameObject);
			DisPlayObj(false, _gasPressableButtonHoloLens2.gameObject);
		}
	}

	#endregion

	void OnGasEnter()
	{
		gasCoroutine = StartCoroutine(SetGasHighLightTask(false));
		DisPlayObj(true, _gasSelect);
		DisPlayObj(false, _gasNoSelect);
		DisPlayObj(false, _gasHighLight);
	}

	void OnGasExit()
	{
		DisPlayObj(false, _gasSelect);
		DisPlayObj(true, _gasNoSelect);
		gasCoroutine = StartCoroutine(SetGasHighLightTask(true));
	}

	Coroutine liquidCoroutine = null;
	Coroutine gasCoroutine = null;
	Coroutine refluxCoroutine = null;

	IEnumerator SetLiquidHighLightTask(bool isOn)
	{
		// Stopping the stored coroutine here ends the previous blink loop: the field still holds
		// it, because StartCoroutine runs this routine up to its first yield before it returns.
		if (liquidCoroutine != null)
			StopCoroutine(liquidCoroutine);
		if (isOn)
		{
			// Runs a one-second blink: half a second with the highlight hidden and NoSelect shown,
			// then half a second the other way. It ends only when another call to this routine
			// stops it.
			while (true)
			{
				DisPlayObj(false, _liquidHighLight);
				DisPlayObj(true, _liquidNoSelect);
				yield return new WaitForSeconds(0.5f);
				DisPlayObj(true, _liquidHighLight);
				DisPlayObj(false, _liquidNoSelect);
				yield return new WaitForSeconds(0.5f);
			}
		}
		else
		{
			// Static, non-blinking state.
			DisPlayObj(false, _liquidHighLight);
			DisPlayObj(true, _liquidNoSelect);
		}
	}

	void OnGasPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnGasRelease()
	{
		if (!_gasInteractable.HasFocus && !_gasPressableButtonHoloLens2.IsTouching)
			return;
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		await UniTask.Delay(System.TimeSpan.FromMilliseconds(245));
		ListenerFrameComponent.Instance.normalRunSceneComponent.EnterCleanWater();
		DisPlayObj(false, _gasPressableButtonHoloLens2.gameObject);
		DisPlayObj(false, _gasSelect.gameObject);
	}

	#region ListenerEvents/

	/// <summary>
	/// Shows or hides the gas button with isOn and always stops the liquid blink. With true at the
	/// end of the liquid sequence, gas blinks and the liquid image goes static. With false at the
	/// end of the clean sequence, the gas button is hidden too.
	/// </summary>
	[AddListenerEvent]
	void SetGasHighLightState(bool isOn)
	{

		gasCoroutine = StartCoroutine(SetGasHighLightTask(isOn));

		DisPlayObj(isOn, _gasPressableButtonHoloLens2.gameObject);
		SetLiquidHighLightState(false);
	}

	#endregion

	IEnumerator SetGasHighLightTask(bool isOn)
	{
		if (gasCoroutine != null)
			StopCoroutine(gasCoroutine);
		if (isOn)
		{
			while (true)
			{
				DisPlayObj(false, _gasHighLight);
				DisPlayObj(true, _gasNoSelect);
				yield return new WaitForSeconds(0.5f);
				DisPlayObj(true, _gasHighLight);
				DisPlayObj(false, _gasNoSelect);
				yield return new WaitForSeconds(0.5f);
			}
		}
		else
		{
			DisPlayObj(false, _gasHighLight);
			DisPlayObj(true, _gasNoSelect);
		}
	}

	/// <summary>
	/// 切换使用
	/// </summary>
	public override void OnViewHide()
	{
		// Removes exactly the listeners Init added, so a later Init does not register them twice.
		base.OnViewHide();
		((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOn.RemoveListener(OnReturnEnter);
		((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOff.RemoveListener(OnReturnExit);
		((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnPress.RemoveListener(OnReturnPressed);
		((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnRelease.RemoveListener(OnReturnRelease);
		_returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
		_returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);

		MRTKButtonListener.RemoveListener(_liquidInteractable, _liquidPressableButtonHoloLens2, OnLiquidEnter, OnLiquidExit, OnLiquidPressed, OnLiquidRelease);
		MRTKButtonListener.RemoveListener(_gasInteractable, _gasPressableButtonHoloLens2, OnGasEnter, OnGasExit, OnGasPressed, OnGasRelease);
		ListenerFrameComponent.Instance.normalRunSceneComponent.OnEnd();
		StopCoroutine("SetLiquidHighLightTask");
		StopCoroutine("SetGasHighLightTask");
	}
}
