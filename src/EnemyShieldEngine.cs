/*
 * Tracks the ShieldComponent instances the entity framework adds or removes, and reacts to shield
 * on/off notifications. For each event it works out whether the entity is off the local team, then
 * enables or disables every tracked shield whose isEnemy flag matches that result. The listener is
 * added once dependencies are injected and removed on framework destruction.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class EnemyShieldEngine : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.Legacy.IEngine
{
	[Inject]
	internal BoolChangeNotifier ShieldEvents { private get; set; }

	[Inject]
	internal ITargetRegistry TeamLookup { private get; set; }

	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.ShieldEvents.AddListener(new Action<int, bool>(this.OnShieldEnabled));
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.ShieldEvents.RemoveListener(new Action<int, bool>(this.OnShieldEnabled));
	}

	private void OnShieldEnabled(int entityID, bool enable)
	{
		// Example: an event for an entity on my team gives false, so only components with isEnemy
		// false are switched.
		bool flag = !this.TeamLookup.IsMyTeam(entityID);
		for (int i = 0; i < this._shieldEngines.Count; i++)
		{
			if (this._shieldEngines[i].isEnemy == flag)
			{
				this._shieldEngines[i].EnableShield(enable);
			}
		}
	}

	public Type[] AcceptedComponents()
	{
		return new Type[]
		{
			typeof(ShieldComponent)
		};
	}

	public void Add(Svelto.ES.Legacy.IComponent component)
	{
		this._shieldEngines.Add(component as ShieldComponent);
	}

	public void Remove(Svelto.ES.Legacy.IComponent component)
	{
		this._shieldEngines.Remove(component as ShieldComponent);
	}

	private List<ShieldComponent> _shieldEngines = new List<ShieldComponent>();
}
