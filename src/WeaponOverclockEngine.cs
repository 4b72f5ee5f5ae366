/*
 * Applies overclock damage boosts to the local player's weapons. The engine subscribes to the
 * overclock service's change event once its dependencies are injected and unsubscribes when the
 * framework is destroyed. In between, Add and Remove keep a list of weapon nodes owned by this
 * client, and each change writes the matching category's damage into every listed node.
 */
using System;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;

internal sealed class WeaponOverclockEngine : INodeEngine<INode>, IDependencyInjectable, IWaitForFrameworkDestruction, IEngine, INodesEngine
{
	[Inject]
	public OverclockerSource OverclockService { private get; set; }

	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.OverclockService.OverclockChanged += this.HandleOverclockChanged;
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.OverclockService.OverclockChanged -= this.HandleOverclockChanged;
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(Simulation.WeaponOverclockNode)
		};
	}

	public void Add(INode obj)
	{
		Simulation.WeaponOverclockNode weaponOverclockNode = obj as Simulation.WeaponOverclockNode;
		// Nodes owned by other players are never stored, so their boost is never set here; Remove
		// applies the same check, so it only removes what Add stored.
		if (weaponOverclockNode.ownerComponent.weaponOwnedByMe)
		{
			this.NodesDB.Add(weaponOverclockNode);
		}
	}

	public void Remove(INode obj)
	{
		Simulation.WeaponOverclockNode weaponOverclockNode = obj as Simulation.WeaponOverclockNode;
		if (weaponOverclockNode.ownerComponent.weaponOwnedByMe)
		{
			this.NodesDB.UnorderredRemove(weaponOverclockNode);
		}
	}

	private void HandleOverclockChanged(int level, uint faction, OverclockerLevelData overclockData)
	{
		float aeroflakDamage = overclockData.aeroflakDamage;
		float laserDamage = overclockData.laserDamage;
		float nanoDamage = overclockData.nanoDamage;
		float plasmaDamage = overclockData.plasmaDamage;
		float railDamage = overclockData.railDamage;
		float rocketDamage = overclockData.rocketDamage;
		float teslaDamage = overclockData.teslaDamage;
		float ionDistorterDamage = overclockData.ionDistorterDamage;
		// A node added after a change keeps its current boost until the next change event.
		for (int i = 0; i < this.NodesDB.Count; i++)
		{
			switch (this.NodesDB[i].categoryComponent.itemCategory)
			{
			case ItemCategory.Aeroflak:
				this.NodesDB[i].damageComponent.overclockBoost = aeroflakDamage;
				break;
			case ItemCategory.LaserCannon:
				this.NodesDB[i].damageComponent.overclockBoost = laserDamage;
				break;
			case ItemCategory.NanoBeam:
				this.NodesDB[i].damageComponent.overclockBoost = nanoDamage;
				break;
			case ItemCategory.PlasmaCannon:
				this.NodesDB[i].damageComponent.overclockBoost = plasmaDamage;
				break;
			case ItemCategory.RailGun:
				this.NodesDB[i].damageComponent.overclockBoost = railDamage;
				break;
			// Rocket launchers and seekers share the rocket damage value, and a category with no
			// case keeps its earlier boost.
			case ItemCategory.RocketLauncher:
			case ItemCategory.Seeker:
				this.NodesDB[i].damageComponent.overclockBoost = rocketDamage;
				break;
			case ItemCategory.TeslaRam:
				this.NodesDB[i].damageComponent.overclockBoost = teslaDamage;
				break;
			case ItemCategory.Ion:
				this.NodesDB[i].damageComponent.overclockBoost = ionDistorterDamage;
				break;
			}
		}
	}

	/// <summary>
	/// Sets the same boost on every component in the list.
	/// </summary>
	private void HandleProjectileListOverclockChanged(FasterList<Simulation.IProjectileDamageStatsComponent> list, float damage)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].overclockBoost = damage;
		}
	}

	private FasterList<Simulation.WeaponOverclockNode> NodesDB = new FasterList<Simulation.WeaponOverclockNode>();
}
