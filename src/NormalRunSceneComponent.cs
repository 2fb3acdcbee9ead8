/*
 * Drives the 3D scene behind the NormalRun window by showing named entities and playing their
 * animations and particles. OnInit hides four model parts and sets the window's first button
 * state. EnterDrityWater and EnterCleanWater run one-shot timers from the moment the matching
 * button is handled. The liquid sequence ends by making the gas button blink, and the clean
 * sequence ends by turning it off. OnEnd shows the four parts again, hides the effect entities and
 * deletes every named timer.
 */
using VallezaFramework;
using UnityEngine;

public class NormalRunSceneComponent : SceneComponent
{
	/// <summary>
	/// 开始执行组件
	/// </summary>
	public override void StartComponent()
	{
	}

	/// <summary>
	/// Order matters here: SetGasHighLightState(false) also sets the liquid highlight to off, so
	/// the liquid call must come second or the liquid button would not blink.
	/// </summary>
	[AddListenerEvent]
	public async void OnInit()
	{
		DisplayEntity(false, "shzt_fal_3", "shzt_lout", "shzt_neic_r", "shzt_waik_r");
		ListenerFrameComponent.Instance.normalRun.SetGasHighLightState(false);
		ListenerFrameComponent.Instance.normalRun.SetLiquidHighLightState(true);
	}

	[AddListenerEvent]
	void EnterDrityWater()
	{
		DisplayEntity(true, "tx6");
		GetEntity<Animator>("tx61").Play("2 1");
		// Each task fires once after its delay in seconds, counted from this call. Names must
		// match the DeleteTask calls in OnEnd, or a task left waiting will fire after the screen
		// has been left.
		AddTask("EnterDrity1", 1.7f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx7");
			GetEntity<ParticleSystem>("tx7").Play();
		});
		AddTask("EnterDrity2", 2.7f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx8");
			GetEntity<Animator>("tx81").Play("3");
		});
		AddTask("EnterDrity3", 7.7f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx9");
			GetEntity<Animator>("tx91").Play("2 1");
		});
		// Fires at 6 s, before EnterDrity3 at 7.7 s, because timing follows each delay, not the
		// order of the calls.
		AddTask("EnterDrity4", 6f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx10");
			DisplayEntity(false, "tx101");
			GetEntity<ParticleSystem>("tx101").Pause();
			DisplayEntity(true, "tx101");
			GetEntity<ParticleSystem>("tx101").Play();
		});
		AddTask("EnterDrity5", 9.4f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx911", "tx11");
			DisplayEntity(false, "tx111");
			GetEntity<ParticleSystem>("tx111").Pause();
			DisplayEntity(true, "tx111");
			GetEntity<ParticleSystem>("tx111").Play();
		});
		// At 10.9 s, the gas step becomes available.
		AddTask("EnterDrity6", 10.9f, 1, null, null, () => { ListenerFrameComponent.Instance.normalRun.SetGasHighLightState(true); });
	}

	[AddListenerEvent]
	void EnterCleanWater()
	{
		DisplayEntity(true, "tx1");
		GetEntity<Animator>("tx1_1").Play("2 1");
		AddTask("EnterClean1", 1.7f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx2");
			GetEntity<ParticleSystem>("tx2").Play();
		});
		AddTask("EnterClean2", 2.7f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx3");
			GetEntity<Animator>("tx3").Play("1");
		});
		AddTask("EnterClean3", 10, 1, null, null, () =>
		{
			DisplayEntity(true, "tx4");
			GetEntity<Animator>("tx4_1").Play("2");
		});
		AddTask("EnterClean4", 13.5f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx5");
			GetEntity<Animator>("tx5_1").Play("2 1");
		});
		AddTask("EnterClean5", 15.2f, 1, null, null, () =>
		{
			DisplayEntity(true, "tx5_11");
			// At 15.2 s, with the liquid button already hidden, neither step button stays visible.
			ListenerFrameComponent.Instance.normalRun.SetGasHighLightState(false);
		});
	}

	/// <summary>
	/// 结束执行组件
	/// </summary>
	public override void EndComponent()
	{
	}

	[AddListenerEvent]
	private void OnEnd()
	{
		DisplayEntity(true, "shzt_fal_3", "shzt_lout", "shzt_neic_r", "shzt_waik_r");
		DisplayEntity(false, "tx1", "tx2", "tx3", "tx4", "tx5", "tx6", "tx7", "tx8", "tx9", "tx10", "tx11", "tx911", "tx5_11");
		// Covers all eleven task names added by the two sequences.
		DeleteTask("EnterDrity1");
		DeleteTask("EnterDrity2");
		DeleteTask("EnterDrity3");
		DeleteTask("EnterDrity4");
		DeleteTask("EnterDrity5");
		DeleteTask("EnterDrity6");
		DeleteTask("EnterClean1");
		DeleteTask("EnterClean2");
		DeleteTask("EnterClean3");
		DeleteTask("EnterClean4");
		DeleteTask("EnterClean5");
	}
}
