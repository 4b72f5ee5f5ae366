/*
 * Tracks per-category cooldowns for the local player's weapons and decides what a category
 * selection does. Add groups owned weapons by category and subscribes to each weapon's
 * category-change event, which stamps the group's time; a power bar node supplies the current
 * power. OnModuleSelected walks the group and dispatches one of three events: count-changed for
 * the first ready weapon, category-opened while a weapon is cooling down, or category-closed when
 * power is short. The constructor registers with the observer, and OnFrameworkDestroyed
 * unregisters.
 */
#pragma warning disable 109

using Utility;
using UnityEngine.EventSystems;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;
using UnityEngine.UI.StandaloneInput;
using UnityEngine.UI;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.ES.Legacy;
using Svelto.DataStructures;
using Simulation;
using Bolt;
using RPC;
using UnityEngine;
using BoltInternal;
using System;
using Svelto.Tasks;
using Fabric;
using Svelto.Observer;
using Svelto.Command;
using Svelto.Context;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.Command.Dispatcher;
using Svelto.ES;
using System.Runtime.Serialization.Formatters.Binary;
using Svelto.Tasks.Internal;
using Svelto.IoC;


internal sealed class WeaponCooldownEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.IEngine, Svelto.ES.INodesEngine, Svelto.ES.IQueryableNodeEngine
{
	public WeaponCooldownEngine(Simulation.ModuleSelectedObserver observer)
	{
		moduleSelectedObserver = observer;
		moduleSelectedObserver.AddAction(new ObserverAction<ItemCategory>(OnModuleSelected));
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate over the same method compares equal, so this removes the action added in
		// the constructor.
		moduleSelectedObserver.RemoveAction(new ObserverAction<ItemCategory>(OnModuleSelected));
	}

	System.Type[] Svelto.ES.INodesEngine.AcceptedNodes()
	{
		var t = new System.Type[2];
		t[0] = typeof (WeaponNode3);
		t[1] = typeof (Simulation.PowerBarNode);
		return t;
	}

	void Svelto.ES.INodeEngine<Svelto.ES.INode>.Add(Svelto.ES.INode node)
	{
		if ((object) node is WeaponNode3)
		{
			WeaponNode3 weapon = (object) node as WeaponNode3;
			// Only weapons owned by the local player are grouped and subscribed.
			if (weapon.weaponOwnershipComponent.weaponOwnedByMe)
			{
				ItemCategory category = weapon.weaponDescriptorComponent.itemDescriptor.itemCategory;
				WeaponCooldownEngine.CategoryGroup group;
				if (!groups.TryGetValue(category, out group))
				{
					group = new WeaponCooldownEngine.CategoryGroup();
					groups.Add(category, group);
				}
				// Groups keep ids rather than nodes. OnModuleSelected resolves each id through the
				// node DB, and an id whose node query fails is skipped.
				group.weaponIds.Add(weapon.ID);
				weapon.itemSourceComponent.OnCategoryChanged().subscribers += new System.Action<ItemSource, ItemCategory>(OnWeaponFired);
			}
		}
		else if ((object) node is Simulation.PowerBarNode)
		{
			Simulation.PowerBarNode powerBarNode = (object) node as Simulation.PowerBarNode;
			powerBar = powerBarNode.powerBarDataComponent;
		}
	}

	void Svelto.ES.INodeEngine<Svelto.ES.INode>.Remove(Svelto.ES.INode node)
	{
		if ((object) node is WeaponNode3)
		{
			WeaponNode3 weapon = (object) node as WeaponNode3;
			weapon.itemSourceComponent.OnCategoryChanged().subscribers -= new System.Action<ItemSource, ItemCategory>(OnWeaponFired);
		}
		else if ((object) node is Simulation.PowerBarNode)
		{
			powerBar = null;
		}
	}

	[Inject]
	internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
	{
		private get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	private void OnWeaponFired(ItemSource source, ItemCategory category)
	{
		WeaponCooldownEngine.CategoryGroup group;
		if (groups.TryGetValue(category, out group))
		{
			// Stores the event time; readiness later compares now against this time plus each
			// weapon's own cooldown.
			group.SetCooldownEnd(UnityEngine.Time.time);
		}
	}

	private void OnModuleSelected(ref ItemCategory category)
	{
		WeaponCooldownEngine.CategoryGroup group;
		if (groups.TryGetValue(category, out group))
		{
			for (int i = 0; i < group.weaponIds.Count; i++)
			{
				WeaponNode3 weapon;
				if (GetNodesDB().QueryNode<WeaponNode3>(group.weaponIds[i], out weapon) && weapon.weaponDescriptorComponent.itemDescriptor.itemCategory == category)
				{
					// A stored time of 0 means no event yet, so the weapon counts as ready. With a
					// stored time of 10.0 and a cooldown of 2.5, the weapon is ready from 12.5.
					if (group.GetCooldownEnd() == 0f || UnityEngine.Time.time >= group.GetCooldownEnd() + weapon.cooldownComponent.weaponCooldown)
					{
						// A ready weapon dispatches count-changed only if it is intact, its fire
						// cost fits within current power and its state machine is not blocking;
						// the first such weapon ends the search.
						if (!weapon.weaponHealthComponent.isDestroyed && weapon.fireCostComponent.weaponFireCost <= powerBar.powerValue && !weapon.machineStateComponent.IsBlocking())
						{
							int weaponId = weapon.ID;
							weapon.itemSourceComponent.OnCountChanged().Dispatch(ref weaponId);
							return;
						}
					}
					// Still cooling down: the opened event is dispatched and the search stops at
					// this weapon.
					if (UnityEngine.Time.time < group.GetCooldownEnd() + weapon.cooldownComponent.weaponCooldown)
					{
						weapon.weaponSlotInfoComponent.OnCategoryOpened().Dispatch(ref category);
						return;
					}
					// Ready but short of power: the closed event is dispatched. A weapon that
					// fails only the health or blocking check falls through to the next id.
					if (powerBar.powerValue < weapon.fireCostComponent.weaponFireCost)
					{
						weapon.weaponSlotInfoComponent.OnCategoryClosed().Dispatch(ref category);
						return;
					}
				}
			}
		}
	}

	private Svelto.ES.IEngineNodeDB GetNodesDB()
	{
		return nodesDb;
	}

	public Svelto.ES.IEngineNodeDB nodesDB
	{
		set
		{
			nodesDb = value;
		}
	}

	private Simulation.ModuleSelectedObserver moduleSelectedObserver;
	private Simulation.IPowerBarDataComponent powerBar;
	private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
	private Svelto.ES.IEngineNodeDB nodesDb;
	/// <summary>
	/// Initial capacity is 3; a group is created on demand for each category.
	/// </summary>
	private System.Collections.Generic.Dictionary<ItemCategory, WeaponCooldownEngine.CategoryGroup> groups = new System.Collections.Generic.Dictionary<ItemCategory, WeaponCooldownEngine.CategoryGroup>(3);

	private sealed class CategoryGroup
	{
		public float GetCooldownEnd()
		{
			return cooldownEnd;
		}

		public void SetCooldownEnd(float time)
		{
			cooldownEnd = time;
		}

		private float cooldownEnd;
		/// <summary>
		/// Holds node ids resolved through the node DB; Remove does not change this list.
		/// </summary>
		public Svelto.DataStructures.FasterList<int> weaponIds = new Svelto.DataStructures.FasterList<int>();
	}
}
