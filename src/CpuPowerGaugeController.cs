/*
 * Drives a HUD CPU gauge with DOTween, keeping the CPU budget, the current load and the cost of
 * the selected cube. Listeners are registered once dependencies are injected. Each event updates
 * the cached numbers, then tweens the load slider and the added-power slider, which shows load
 * plus the selected cube. SetGauge must supply the gauge before any event arrives, because every
 * handler writes to it. Switching to Paint mode zeroes the selected cube's cost, and mirror mode
 * doubles it.
 */
using System;
using System.Globalization;
using System.Text;
using DG.Tweening;
using DG.Tweening.Core;
using Mothership;
using Mothership.GUI;
using Svelto.IoC;
using UnityEngine;

internal sealed class CpuPowerGaugeController : IDependencyInjectable
{
	public CpuPowerGaugeController()
	{
	}

	/// <summary>
	/// Needs all five injected services set, since it subscribes to budget, usage, cube selection,
	/// mirror and mode changes.
	/// </summary>
	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.PowerService.AddCpuRangeListener(new Action<uint, uint>(this.OnCpuStateChanged));
		this.PowerService.AddCpuRatingListener(new Action<uint>(this.OnEffectiveCpuUsageChanged));
		this.CubeHolder.OnCubeSelectedChanged += new Action<CubeTypeID>(this.OnCubeSelected);
		this.ResultStorage.AddMirrorStateListener(new Action<bool>(this.OnMirrorModeChanged));
		this.GameModeService.AddModeListener(new Action<GameStateProvider.Mode>(this.OnGameModeChanged));
	}

	[Inject]
	internal CpuBudgetSource PowerService
	{
		private get
		{
			return this.powerService;
		}
		set
		{
			this.powerService = value;
		}
	}

	[Inject]
	internal ICubeHolder CubeHolder
	{
		private get
		{
			return this.cubeHolder;
		}
		set
		{
			this.cubeHolder = value;
		}
	}

	[Inject]
	internal ICubeList CubeList
	{
		private get
		{
			return this.cubeList;
		}
		set
		{
			this.cubeList = value;
		}
	}

	[Inject]
	internal MirrorModeInput ResultStorage
	{
		private get
		{
			return this.mirrorModeInput;
		}
		set
		{
			this.mirrorModeInput = value;
		}
	}

	[Inject]
	internal GameStateProvider GameModeService
	{
		private get
		{
			return this.gameModeService;
		}
		set
		{
			this.gameModeService = value;
		}
	}

	private void OnGameModeChanged(GameStateProvider.Mode mode)
	{
		if (mode == GameStateProvider.Mode.Paint)
		{
			this.selectedCubeCpu = 0U;
		}
		else
		{
			// Any mode other than Paint counts the selected cube's rating times the mirror
			// multiplier; for example, rating 5 while mirrored gives 10.
			this.selectedCubeCpu = this.CubeList.GetCubeCPURating(this.CubeHolder.selectedCubeID) * this.cpuMultiplier;
		}
		// Stops any running load animation without completing it and snaps the load slider to its
		// final value, so only the added-power bar animates.
		this.loadSequence.Kill(false);
		this.gauge.CpuLoadSliderValue = Mathf.Clamp01((float)this.cpuLoad / (float)this.maxCpu);
		Sequence sequence = DOTween.Sequence();
		this.AppendAddedPowerTween(sequence);
	}

	/// <summary>
	/// Returns the added-power bar's fill fraction: load plus selected cube cost, capped at the
	/// budget and clamped to 0..1. Example: load 30, cube 20, power 40 and max 100 give 0.4 rather
	/// than 0.5.
	/// </summary>
	private float GetAddedPowerValue()
	{
		if (this.cpuLoad + this.selectedCubeCpu > this.cpuPower)
		{
			return Mathf.Clamp01((float)this.cpuPower / (float)this.maxCpu);
		}
		return Mathf.Clamp01((float)(this.cpuLoad + this.selectedCubeCpu) / (float)this.maxCpu);
	}

	internal void SetGauge(HUDCPUPowerGauge value)
	{
		this.gauge = value;
	}

	private void OnMirrorModeChanged(bool mirrored)
	{
		// Mirrored placement counts the cube twice.
		this.cpuMultiplier = (uint)(mirrored ? 2 : 1);
		// Only Build mode refreshes the selected-cube cost here; in other modes the new multiplier
		// is applied at the next cube or mode change.
		if (this.GameModeService.GetCurrentMode() == GameStateProvider.Mode.Build)
		{
			this.selectedCubeCpu = this.CubeList.GetCubeCPURating(this.CubeHolder.selectedCubeID) * this.cpuMultiplier;
			this.loadSequence.Kill(false);
			this.gauge.CpuLoadSliderValue = Mathf.Clamp01((float)this.cpuLoad / (float)this.maxCpu);
			Sequence sequence = DOTween.Sequence();
			this.AppendAddedPowerTween(sequence);
		}
	}

	/// <summary>
	/// Reads the cost from CubeHolder's current selection and then re-animates the added-power bar
	/// the same way as a mode change.
	/// </summary>
	private void OnCubeSelected(CubeTypeID cubeId)
	{
		this.selectedCubeCpu = this.CubeList.GetCubeCPURating(this.CubeHolder.selectedCubeID) * this.cpuMultiplier;
		this.loadSequence.Kill(false);
		this.gauge.CpuLoadSliderValue = Mathf.Clamp01((float)this.cpuLoad / (float)this.maxCpu);
		Sequence sequence = DOTween.Sequence();
		this.AppendAddedPowerTween(sequence);
	}

	/// <summary>
	/// Sets the power slider directly, without a tween; for example, power 250 and max 1000 give
	/// 0.25.
	/// </summary>
	private void OnCpuStateChanged(uint power, uint max)
	{
		this.cpuPower = power;
		this.maxCpu = max;
		this.gauge.SetCpuPowerSliderValue(Mathf.Clamp01((float)this.cpuPower / (float)this.maxCpu));
		this.gauge.SetCpuPowerLabel(this.BuildCpuPowerLabel());
	}

	private void OnEffectiveCpuUsageChanged(uint usage)
	{
		// Captured before cpuLoad is overwritten. A rising load chains the added-power tween after
		// the load tween, while a falling load starts it at once in a separate sequence.
		bool flag = usage > this.cpuLoad;
		this.cpuLoad = usage;
		this.loadSequence.Kill(false);
		// Only this sequence is stored, which lets the other handlers kill it.
		this.loadSequence = DOTween.Sequence();
		this.loadSequence.Append(DOTween.To(new DOGetter<float>(this.GetCpuLoadSliderValue), delegate(float value)
		{
			this.gauge.CpuLoadSliderValue = value;
		}, Mathf.Clamp01((float)this.cpuLoad / (float)this.maxCpu), this.gauge.tweenDuration));
		this.gauge.SetCpuLoadLabel(usage.ToString(StringResolver.ResolveString(1518577034), CultureInfo.InvariantCulture));
		// The gauge shows its invalid state while the load exceeds the budget.
		this.gauge.SetInvalidState(this.cpuLoad > this.cpuPower);
		if (flag)
		{
			this.AppendAddedPowerTween(this.loadSequence);
		}
		else
		{
			this.AppendAddedPowerTween(DOTween.Sequence());
		}
	}

	/// <summary>
	/// The target value is computed now, when the tween is appended, not when it plays; the invalid
	/// flag is refreshed only after the tween finishes.
	/// </summary>
	private void AppendAddedPowerTween(Sequence sequence)
	{
		sequence.Append(DOTween.To(new DOGetter<float>(this.GetAddCpuPowerSliderValue), delegate(float value)
		{
			this.gauge.AddCpuPowerSliderValue = value;
		}, this.GetAddedPowerValue(), this.gauge.tweenDuration));
		sequence.AppendCallback(new TweenCallback(this.UpdateAddCpuPowerInvalidState));
	}

	/// <summary>
	/// Reuses one StringBuilder to produce power and max joined by a slash, both formatted with the
	/// same resolved format and the invariant culture.
	/// </summary>
	private string BuildCpuPowerLabel()
	{
		this.labelBuilder.Length = 0;
		this.labelBuilder.Append(this.cpuPower.ToString(StringResolver.ResolveString(1518577034), CultureInfo.InvariantCulture));
		this.labelBuilder.Append('/');
		this.labelBuilder.Append(this.maxCpu.ToString(StringResolver.ResolveString(1518577034), CultureInfo.InvariantCulture));
		return this.labelBuilder.ToString();
	}

	private float GetCpuLoadSliderValue()
	{
		return this.gauge.CpuLoadSliderValue;
	}

	private float GetAddCpuPowerSliderValue()
	{
		return this.gauge.AddCpuPowerSliderValue;
	}

	private void UpdateAddCpuPowerInvalidState()
	{
		// Flags the bar when placing the selected cube would exceed the budget; for example, load
		// 30 plus cube 20 is more than power 40.
		this.gauge.SetAddCpuPowerInvalidState(this.cpuLoad + this.selectedCubeCpu > this.cpuPower);
	}

	private StringBuilder labelBuilder = new StringBuilder();

	private HUDCPUPowerGauge gauge;

	private uint cpuPower;

	private uint cpuLoad;

	/// <summary>
	/// Starts at uint.MaxValue, so fractions computed before the first budget event come out near
	/// zero.
	/// </summary>
	private uint maxCpu = uint.MaxValue;

	/// <summary>
	/// The selected cube's rating times cpuMultiplier, or 0 after a switch to Paint mode.
	/// </summary>
	private uint selectedCubeCpu;

	/// <summary>
	/// 1 normally, or 2 while mirror mode is on.
	/// </summary>
	private uint cpuMultiplier = 1U;

	private Sequence loadSequence;

	private CpuBudgetSource powerService;

	private ICubeHolder cubeHolder;

	private ICubeList cubeList;

	private MirrorModeInput mirrorModeInput;

	private GameStateProvider gameModeService;
}
