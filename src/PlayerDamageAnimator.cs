/*
 * Drives the player damage view from health events. Once its dependencies are injected, it
 * subscribes to the HealthService. It forwards health initialisation and health changes to the
 * view only when the target is the local player. SetView must be called before any event arrives,
 * since both handlers dereference the view.
 */
using System;
using Simulation;
using Svelto.Context;
using Svelto.IoC;

internal sealed class PlayerDamageAnimator : IDependencyInjectable
{
	[Inject]
	internal ITargetRegistry TargetRegistry
	{
		private get
		{
			return this.targetRegistry;
		}
		set
		{
			this.targetRegistry = value;
		}
	}

	[Inject]
	internal HealthService CombatEvents
	{
		private get
		{
			return this.combatEvents;
		}
		set
		{
			this.combatEvents = value;
		}
	}

	public PlayerDamageAnimator()
	{
	}

	public void SetView(PlayerDamageAnimationView view)
	{
		this.view = view;
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.CombatEvents.adca(new Action<int, int>(this.OnHealthInitialised));
		this.CombatEvents.adby(new Action<int, int, int, TargetType>(this.OnHealthChanged));
	}

	private void OnHealthChanged(int shooterId, int targetId, int health, TargetType targetType)
	{
		if (this.TargetRegistry.IsLocalPlayer(TargetType.Player, targetId))
		{
			this.view.UpdateBar(health);
		}
	}

	private void OnHealthInitialised(int playerId, int maxHealth)
	{
		if (this.TargetRegistry.IsLocalPlayer(TargetType.Player, playerId))
		{
			this.view.InitHealth(maxHealth, maxHealth);
		}
	}

	/// <summary>
	/// Delegates built on the same instance methods compare equal, so these match the ones
	/// registered in OnDependenciesInjected.
	/// </summary>
	public void UnsubscribeEvents()
	{
		this.CombatEvents.adcb(new Action<int, int>(this.OnHealthInitialised));
		this.CombatEvents.adbz(new Action<int, int, int, TargetType>(this.OnHealthChanged));
	}

	private PlayerDamageAnimationView view;

	private ITargetRegistry targetRegistry;

	private HealthService combatEvents;
}
