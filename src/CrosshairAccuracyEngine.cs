/*
 * Drives the crosshair for the local player's weapons: it wires hit events from owned shooting and
 * projectile nodes to hit markers, and each tick shows the largest accuracy modifier among the
 * selected weapon's trackers. Tracker nodes are grouped by item descriptor, then by node ID.
 * Selecting a weapon makes the active set point at that item's inner dictionary, so later
 * additions and removals for that item show up without reselecting. Selection events come from the
 * item hub, which is subscribed after injection and released on teardown.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;

sealed class CrosshairAccuracyEngine : INodeEngine<INode>, IDependencyInjectable, IWaitForFrameworkDestruction, IEngine, INodesEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
	public CrosshairAccuracyEngine()
	{
		_trackersByItem = new Dictionary<ItemDescriptor, Dictionary<int, CrosshairWeaponTrackerNode>>();
		_activeTrackers = new Dictionary<int, CrosshairWeaponTrackerNode>();
	}
	public void OnDependenciesInjected()
	{
		WeaponSelectionSource.AddItemHandler(this.OnWeaponSelected);
	}
	public void OnFrameworkDestroyed()
	{
		WeaponSelectionSource.RemoveItemHandler(this.OnWeaponSelected);
	}
	[Svelto.IoC.Inject]
	internal CrosshairView CrosshairDisplay
	{
		private get
		{
			return _crosshairDisplay;
		}
		set
		{
			_crosshairDisplay = (value);
		}
	}
	[Svelto.IoC.Inject]
	internal ITargetRegistry GameContext
	{
		private get
		{
			return _gameContext;
		}
		set
		{
			_gameContext = (value);
		}
	}
	[Svelto.IoC.Inject]
	internal ItemEventHub WeaponSelectionSource
	{
		private get
		{
			return _weaponSelectionSource;
		}
		set
		{
			_weaponSelectionSource = (value);
		}
	}
	public System.Type[] AcceptedNodes()
	{
		return new System.Type[]
		{
			typeof(AeroflakProjectileNode),
			typeof(LaserProjectileNode),
			typeof(RailProjectileNode),
			typeof(RocketLauncherProjectileNode),
			typeof(PlasmaProjectileNode),
			typeof(NanoProjectileNode),
			typeof(CrosshairWeaponTrackerNode),
			typeof(LaserWeaponShootingNode),
			typeof(PlasmaWeaponShootingNode),
			typeof(NanoWeaponShootingNode),
			typeof(AeroflakWeaponShootingNode),
			typeof(RocketLauncherShootingNode),
			typeof(IonDistorterShootingNode)
		};
	}
	public void Add(INode obj)
	{
		// Only trackers on weapons owned by the local player are kept; adding the same node ID
		// twice for one item throws from Dictionary.Add.
		if (obj is CrosshairWeaponTrackerNode && (obj as CrosshairWeaponTrackerNode).ownerComponent.weaponOwnedByMe)
		{
			CrosshairWeaponTrackerNode crosshairWeaponTrackerNode = obj as CrosshairWeaponTrackerNode;
			ItemDescriptor itemDescriptor = crosshairWeaponTrackerNode.itemDescriptorComponent.itemDescriptor;
			if (!this._trackersByItem.ContainsKey(itemDescriptor))
			{
				this._trackersByItem.Add(itemDescriptor, new Dictionary<int, CrosshairWeaponTrackerNode>());
			}
			this._trackersByItem[itemDescriptor].Add(crosshairWeaponTrackerNode.ID, crosshairWeaponTrackerNode);
			// If this weapon is already selected, the selection is replayed so the active set
			// points at the item's dictionary even when it was just created; the slot argument is
			// unused, so 0 is passed.
			if (itemDescriptor.Equals(this._selectedItem))
			{
				this.OnWeaponSelected(0, this._selectedItem);
			}
		}
		// Hit handlers are attached only to the local player's nodes; nano nodes wire only their
		// hitAlly signal, to OnHitEnemy, so allied hits show the enemy marker.
		if (obj is WeaponShootingNode && (obj as WeaponShootingNode).weaponOwner.weaponOwnedByMe)
		{
			if (obj is NanoWeaponShootingNode)
			{
				NanoWeaponShootingNode nanoWeaponShootingNode = obj as NanoWeaponShootingNode;
				nanoWeaponShootingNode.hitSomethingComponent.hitAlly.subscribers += this.OnHitEnemy;
			}
			else
			{
				WeaponShootingNodeRegisterHitFunctions(obj as WeaponShootingNode);
			}
		}
		else if (obj is ProjectileNode && (obj as ProjectileNode).projectileOwnerComponent.ownedByMe)
		{
			if (obj is NanoProjectileNode)
			{
				NanoProjectileNode nanoProjectileNode = obj as NanoProjectileNode;
				nanoProjectileNode.hitSomethingComponent.hitAlly.subscribers += this.OnHitEnemy;
			}
			else
			{
				WeaponShootingNodeRegisterHitFunctions(obj as ProjectileNode);
			}
		}
	}
	/// <summary>
	/// The two overloads differ only in node type, and both register the same four hit handlers.
	/// </summary>
	void WeaponShootingNodeRegisterHitFunctions(WeaponShootingNode node)
	{
		WeaponNodeRegisterHitFunctions(node.hitSomethingComponent);
	}
	void WeaponShootingNodeRegisterHitFunctions(ProjectileNode node)
	{
		WeaponNodeRegisterHitFunctions(node.hitSomethingComponent);
	}
	/// <summary>
	/// A tracker must have been added before it is removed, because the item lookup uses the
	/// indexer, which throws KeyNotFoundException for a missing descriptor.
	/// </summary>
	public void Remove(INode obj)
	{
		if (obj is CrosshairWeaponTrackerNode && (obj as CrosshairWeaponTrackerNode).ownerComponent.weaponOwnedByMe)
		{
			CrosshairWeaponTrackerNode crosshairWeaponTrackerNode = obj as CrosshairWeaponTrackerNode;
			ItemDescriptor itemDescriptor = crosshairWeaponTrackerNode.itemDescriptorComponent.itemDescriptor;
			this._trackersByItem[itemDescriptor].Remove(crosshairWeaponTrackerNode.ID);
		}
		// Hit handlers are detached by concrete type, and every matching branch runs because the
		// checks are separate ifs rather than an else chain.
		if (obj is LaserWeaponShootingNode)
		{
			LaserWeaponShootingNode laserWeaponShootingNode = obj as LaserWeaponShootingNode;
			WeaponNodeUnregisterHitFunctions(laserWeaponShootingNode.hitSomethingComponent);
		}
		if (obj is PlasmaWeaponShootingNode)
		{
			PlasmaWeaponShootingNode plasmaWeaponShootingNode = obj as PlasmaWeaponShootingNode;
			WeaponNodeUnregisterHitFunctions(plasmaWeaponShootingNode.hitSomethingComponent);
		}
		if (obj is NanoWeaponShootingNode)
		{
			NanoWeaponShootingNode nanoWeaponShootingNode = obj as NanoWeaponShootingNode;
			nanoWeaponShootingNode.hitSomethingComponent.hitAlly.subscribers -= this.OnHitEnemy;
		}
		if (obj is AeroflakWeaponShootingNode)
		{
			AeroflakWeaponShootingNode aeroflakWeaponShootingNode = obj as AeroflakWeaponShootingNode;
			WeaponNodeUnregisterHitFunctions(aeroflakWeaponShootingNode.hitSomethingComponent);
		}
		if (obj is RocketLauncherShootingNode)
		{
			RocketLauncherShootingNode rocketLauncherShootingNode = obj as RocketLauncherShootingNode;
			WeaponNodeUnregisterHitFunctions(rocketLauncherShootingNode.hitSomethingComponent);
		}
		if (obj is IonDistorterShootingNode)
		{
			IonDistorterShootingNode ionDistorterShootingNode = obj as IonDistorterShootingNode;
			WeaponNodeUnregisterHitFunctions(ionDistorterShootingNode.hitSomethingComponent);
		}
		if (obj is AeroflakProjectileNode)
		{
			AeroflakProjectileNode aeroflakProjectileNode = obj as AeroflakProjectileNode;
			WeaponNodeUnregisterHitFunctions(aeroflakProjectileNode.hitSomethingComponent);
		}
		if (obj is ProjectileNode)
		{
			ProjectileNode projectileNode = obj as ProjectileNode;
			WeaponNodeUnregisterHitFunctions(projectileNode.hitSomethingComponent);
		}
		if (obj is RocketLauncherProjectileNode)
		{
			RocketLauncherProjectileNode rocketLauncherProjectileNode = obj as RocketLauncherProjectileNode;
			WeaponNodeUnregisterHitFunctions(rocketLauncherProjectileNode.hitSomethingComponent);
		}
		if (obj is PlasmaProjectileNode)
		{
			PlasmaProjectileNode plasmaProjectileNode = obj as PlasmaProjectileNode;
			WeaponNodeUnregisterHitFunctions(plasmaProjectileNode.hitSomethingComponent);
		}
		if (obj is NanoProjectileNode)
		{
			NanoProjectileNode nanoProjectileNode = obj as NanoProjectileNode;
			nanoProjectileNode.hitSomethingComponent.hitAlly.subscribers -= this.OnHitEnemy;
		}
	}
	/// <summary>
	/// hitEnemy and hitEnemySplash share OnHitEnemy, so direct and splash hits give the same
	/// marker.
	/// </summary>
	void WeaponNodeRegisterHitFunctions(IHitSomethingComponent hitSomethingComponent)
	{
		hitSomethingComponent.hitEnemy.subscribers += this.OnHitEnemy;
		hitSomethingComponent.hitEnemySplash.subscribers += this.OnHitEnemy;
		hitSomethingComponent.hitShield.subscribers += this.OnHitShield;
		hitSomethingComponent.hitProtonium.subscribers += this.OnHitProtonium;
	}
	void WeaponNodeUnregisterHitFunctions(IHitSomethingComponent hitSomethingComponent)
	{
		hitSomethingComponent.hitEnemy.subscribers -= this.OnHitEnemy;
		hitSomethingComponent.hitEnemySplash.subscribers -= this.OnHitEnemy;
		hitSomethingComponent.hitShield.subscribers -= this.OnHitShield;
		hitSomethingComponent.hitProtonium.subscribers -= this.OnHitProtonium;
	}
	/// <summary>
	/// Hits whose target is the local player draw no marker; the three handlers differ only in the
	/// two flags passed to ShowHitMarker.
	/// </summary>
	void OnHitEnemy(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
	{
		if (!hitInfo.targetIsMe)
		{
			this.CrosshairDisplay.ShowHitMarker(false, true);
		}
	}
	void OnHitShield(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
	{
		if (!hitInfo.targetIsMe)
		{
			this.CrosshairDisplay.ShowHitMarker(true, false);
		}
	}
	void OnHitProtonium(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
	{
		if (!hitInfo.targetIsMe)
		{
			this.CrosshairDisplay.ShowHitMarker(false, false);
		}
	}
	/// <summary>
	/// An item with no trackers yet keeps the previous active set, but the item is still stored so
	/// Add can replay the selection later.
	/// </summary>
	void OnWeaponSelected(int slot, ItemDescriptor itemDescriptor)
	{
		this._selectedItem = itemDescriptor;
		if (this._trackersByItem.ContainsKey(itemDescriptor))
		{
			this._activeTrackers = this._trackersByItem[itemDescriptor];
		}
	}
	/// <summary>
	/// Starts at zero and keeps the maximum, so negative modifiers show as 0; for trackers at 0.2
	/// and 0.5 the crosshair gets 0.5. Null entries are skipped.
	/// </summary>
	public void Tick(float deltaTime)
	{
		float num = 0;
		foreach (CrosshairWeaponTrackerNode current in this._activeTrackers.Values)
		{
			if (current != null)
			{
				num = UnityEngine.Mathf.Max(current.accuracyModifierComponent.crosshairAccuracyModifier, num);
			}
		}
		this.CrosshairDisplay.SetAccuracyModifier(num);
	}
	/// <summary>
	/// The outer key is the item descriptor and the inner key the tracker node ID; inner
	/// dictionaries are created on demand and never removed.
	/// </summary>
	Dictionary<ItemDescriptor, Dictionary<int, CrosshairWeaponTrackerNode>> _trackersByItem;
	ItemDescriptor _selectedItem;
	/// <summary>
	/// Starts empty, so Tick shows zero until a weapon that has trackers is selected.
	/// </summary>
	Dictionary<int, CrosshairWeaponTrackerNode> _activeTrackers;
	CrosshairView _crosshairDisplay;
	ITargetRegistry _gameContext;
	ItemEventHub _weaponSelectionSource;
}
