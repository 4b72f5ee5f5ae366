/*
 * Copies server-side weapon stats onto the components of weapon nodes as the entity framework adds
 * them. The stats table is requested once, when dependencies are injected. Nodes added before it
 * arrives are parked in _pendingNodes and filled in by ApplyPendingStats when the load callback
 * runs, while later nodes are filled in straight away. Each node's entry is found by a key
 * generated from its item descriptor, and its item category picks the weapon-specific loader. Fire
 * cost, fire timing and misfire values are then set for every category, and a failed load logs the
 * error and opens a service error window.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class WeaponStatsEngine2 : INodeEngine<INode>, IDependencyInjectable, IEngine, INodesEngine
{
	/// <summary>
	/// Null until the load callback runs; a null or empty table makes Add queue the node instead of
	/// applying stats.
	/// </summary>
	private IDictionary<int, WeaponStatsData> _weaponStats;
	/// <summary>
	/// Every node currently added, keyed by ID; a repeated ID makes Dictionary.Add throw.
	/// </summary>
	private Dictionary<int, LoadWeaponStatsNode> _nodes = new Dictionary<int, LoadWeaponStatsNode>();
	private Dictionary<int, LoadWeaponStatsNode> _pendingNodes = new Dictionary<int, LoadWeaponStatsNode>();

	void IDependencyInjectable.OnDependenciesInjected()
	{
		// The request starts during injection, so the stats can arrive before or after any node is
		// added.
		WeaponStatsRequest request = ServiceRequests.Create<WeaponStatsRequest>();
		request.SetAnswer(new ServiceAnswer<IDictionary<int, WeaponStatsData>>(OnWeaponStatsLoaded, OnWeaponStatsLoadFailed));
		request.Execute();
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequests { private get; set; }

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(LoadLaserWeaponStatsNode),
			typeof(LoadPlasmaWeaponStatsNode),
			typeof(LoadTeslaWeaponStatsNode),
			typeof(LoadAeroflakWeaponStatsNode),
			typeof(LoadRocketLauncherStatsNode),
			typeof(LoadIonDistorterStatsNode)
		};
	}

	public void Add(INode obj)
	{
		// The as cast gives null for anything that is not a LoadWeaponStatsNode, so node.ID would
		// then throw; AcceptedNodes lists the types expected here.
		LoadWeaponStatsNode node = obj as LoadWeaponStatsNode;
		_nodes.Add(node.ID, node);
		if (_weaponStats != null && _weaponStats.Count > 0)
		{
			// Throws KeyNotFoundException if the table has no entry for this descriptor's key.
			WeaponStatsData stats = _weaponStats[ItemDescriptorKey.GenerateKey(node.itemDescriptorComponent.itemDescriptor)];
			ApplyStats(node, stats);
		}
		else
		{
			_pendingNodes.Add(node.ID, node);
		}
	}

	public void Remove(INode obj)
	{
		LoadWeaponStatsNode node = obj as LoadWeaponStatsNode;
		_nodes.Remove(node.ID);
		// Removing from both maps covers nodes still waiting for stats; Remove on a missing ID
		// does nothing.
		_pendingNodes.Remove(node.ID);
	}

	private void ApplyPendingStats()
	{
		if (_pendingNodes.Count > 0)
		{
			// Every parked node is filled in, and the map is cleared only after the loop, since
			// changing a Dictionary during foreach throws.
			foreach (KeyValuePair<int, LoadWeaponStatsNode> pair in _pendingNodes)
			{
				LoadWeaponStatsNode node = pair.Value;
				WeaponStatsData stats = _weaponStats[ItemDescriptorKey.GenerateKey(node.itemDescriptorComponent.itemDescriptor)];
				ApplyStats(node, stats);
			}
			_pendingNodes.Clear();
		}
	}

	private void ApplyStats(LoadWeaponStatsNode node, WeaponStatsData stats)
	{
		ItemCategory category = node.itemCategory.itemCategory;
		ItemDescriptor descriptor = node.itemDescriptorComponent.itemDescriptor;
		// Categories not listed here fall through with no weapon-specific stats but still get the
		// shared values below. Each cast assumes the node's concrete type matches its category,
		// e.g. a RailGun node must be a LoadLaserWeaponStatsNode.
		switch (category)
		{
			case ItemCategory.LaserCannon:
			case ItemCategory.RailGun:
			case ItemCategory.NanoBeam:
				LoadLaserStats((LoadLaserWeaponStatsNode)node, stats);
				break;
			case ItemCategory.PlasmaCannon:
				LoadPlasmaStats((LoadPlasmaWeaponStatsNode)node, stats);
				break;
			case ItemCategory.RocketLauncher:
			case ItemCategory.Seeker:
				LoadRocketLauncherStats((LoadRocketLauncherStatsNode)node, stats);
				break;
			case ItemCategory.Aeroflak:
				LoadAeroflakStats((LoadAeroflakWeaponStatsNode)node, stats);
				break;
			case ItemCategory.TeslaRam:
				LoadTeslaStats((LoadTeslaWeaponStatsNode)node, stats);
				break;
			case ItemCategory.Ion:
				LoadIonDistorterStats((LoadIonDistorterStatsNode)node, stats);
				break;
		}
		// Fire cost, fire timing and misfire settings apply to every node regardless of category.
		IWeaponFireCostComponent fireCost = node.weaponFireCostComponent;
		SetFireCost(fireCost, stats);
		IFireTimingComponent fireTiming = node.fireTimingStats;
		SetFireTiming(fireTiming, stats, descriptor);
		// The misfire penalty and debuff settings come from the smart rotation fields of the
		// stats.
		node.weaponMisfireComponent.coolDownPenalty = stats.smartRotationCooldown;
		node.weaponMisfireComponent.misfireDebuffDuration = stats.smartRotationExtraCooldownTime;
		node.weaponMisfireComponent.misfireDebuffMaxStacks = stats.smartRotationMaxStacks;
	}

	private void LoadLaserStats(LoadLaserWeaponStatsNode node, WeaponStatsData stats)
	{
		SetAccuracy(node.accuracyStats, stats);
		SetProjectileSpeed(node.projectileSpeedStats, stats);
		SetProjectileRange(node.projectileRangeStats, stats);
		SetProjectileDamage(node.projectileDamageStats, stats);
	}

	private void LoadAeroflakStats(LoadAeroflakWeaponStatsNode node, WeaponStatsData stats)
	{
		SetAccuracy(node.accuracyStats, stats);
		SetProjectileSpeed(node.projectileSpeedStats, stats);
		SetProjectileRange(node.projectileRangeStats, stats);
		SetProjectileDamage(node.projectileDamageStats, stats);
		SetAeroflakStats(node.aeroflakProjectileStats, stats);
	}

	private void LoadPlasmaStats(LoadPlasmaWeaponStatsNode node, WeaponStatsData stats)
	{
		SetAccuracy(node.accuracyStats, stats);
		SetProjectileSpeed(node.projectileSpeedStats, stats);
		SetProjectileRange(node.projectileRangeStats, stats);
		SetProjectileDamage(node.projectileDamageStats, stats);
		SetPlasmaStats(node.plasmaProjectileStats, stats);
	}

	private void LoadRocketLauncherStats(LoadRocketLauncherStatsNode node, WeaponStatsData stats)
	{
		SetAccuracy(node.accuracyStats, stats);
		SetProjectileSpeed(node.projectileSpeedStats, stats);
		SetProjectileRange(node.projectileRangeStats, stats);
		SetProjectileDamage(node.projectileDamageStats, stats);
		SetRocketLauncherStats(node.rocketLauncherProjectileStats, stats);
		SetLockOnStats(node.lockOnComponent, stats);
	}

	private void LoadTeslaStats(LoadTeslaWeaponStatsNode node, WeaponStatsData stats)
	{
		// Tesla weapons get only damage stats, with no accuracy, speed or range.
		SetProjectileDamage(node.projectileDamageStats, stats);
		SetTeslaStats(node.teslaDamageStats, stats);
	}

	private void LoadIonDistorterStats(LoadIonDistorterStatsNode node, WeaponStatsData stats)
	{
		SetAccuracy(node.accuracyStats, stats);
		SetProjectileSpeed(node.projectileSpeedStats, stats);
		SetProjectileRange(node.projectileRangeStats, stats);
		SetProjectileDamage(node.projectileDamageStats, stats);
	}

	private void SetAccuracy(IWeaponAccuracyStatsComponent accuracy, WeaponStatsData stats)
	{
		// Copies each accuracy value and inaccuracy timing one for one from the stats.
		accuracy.baseInAccuracyDegrees = stats.baseInaccuracy;
		accuracy.baseAirInaccuracyDegrees = stats.baseAirIncaauracy;
		accuracy.movementInAccuracyDegrees = stats.movementInaccuracy;
		accuracy.movementMaxThresholdSpeed = stats.movementMaxThresholdSpeed;
		accuracy.gunRotationThresholdSlow = stats.gunRotationThresholdSlow;
		accuracy.movementInAccuracyDecayTime = stats.movementInaccuracyDecayTime;
		accuracy.slowRotationInAccuracyDecayTime = stats.slowRotationInaccuracyDecayTime;
		accuracy.quickRotationInAccuracyDecayTime = stats.quickRotationInaccuracyDecayTime;
		accuracy.movementInAccuracyRecoveryTime = stats.movementInaccuracyRecoveryTime;
		accuracy.repeatFireInAccuracyTotalDegrees = stats.repeatFireInaccuracyTotalDegrees;
		accuracy.repeatFireInAccuracyDecayTime = stats.repeatFireInaccuracyDecayTime;
		accuracy.repeatFireInAccuracyRecoveryTime = stats.repeatFireInaccuracyRecoveryTime;
		accuracy.fireInstantAccuracyDecayDegrees = stats.fireInstantAccuracyDecayDegrees;
		accuracy.accuracyNonRecoverTime = stats.accuracyNonRecoverTime;
		accuracy.accuracyDecayTime = stats.accuracyDecayTime;
	}

	private void SetProjectileSpeed(IProjectileSpeedStatsComponent speed, WeaponStatsData stats)
	{
		speed.speed = stats.projectileSpeed;
	}

	private void SetProjectileRange(IProjectileRangeComponent range, WeaponStatsData stats)
	{
		range.maxRange = stats.projectileRange;
	}

	private void SetProjectileDamage(IProjectileDamageStatsComponent damage, WeaponStatsData stats)
	{
		damage.damage = stats.damageInflicted;
		damage.damageRatioPassedToChassis = stats.damageRatioPassedToChassis;
		damage.damageRatioConducted = stats.damageRatioConducted;
		// Both the protonium scale and its initial value are taken from protoniumDamageScale.
		damage.protoniumDamageScale = stats.protoniumDamageScale;
		damage.initialProtonivity = stats.protoniumDamageScale;
		damage.shieldDamageScale = stats.shieldDamageScale;
		// Damage buff and overclock boost are reset to 1 every time stats are applied.
		damage.damageBuff = 1f;
		damage.overclockBoost = 1f;
	}

	private void SetFireCost(IWeaponFireCostComponent fireCost, WeaponStatsData stats)
	{
		fireCost.weaponFireCost = stats.manaCost;
	}

	private void SetAeroflakStats(IAeroflakProjectileStatsComponent aeroflak, WeaponStatsData stats)
	{
		aeroflak.damageProximityHit = stats.aeroflakProximityDamage;
		aeroflak.damageRadius = stats.aeroflakDamageRadius;
		aeroflak.explosionRadius = stats.aeroflakExplosionRadius;
		aeroflak.groundClearance = stats.aeroflakGroundClearance;
	}

	private void SetPlasmaStats(IPlasmaProjectileStatsComponent plasma, WeaponStatsData stats)
	{
		// The current explosion radius starts equal to the full damage radius.
		plasma.explosionRadius = stats.damageRadius;
		plasma.currentExplosionRadius = stats.damageRadius;
		plasma.startingRadiusScale = stats.plasmaStartingRadiusScale;
		plasma.damageAtEdge = stats.edgeDamage;
		plasma.timeToFullDamage = stats.plasmaTimeToFullDamage;
	}

	private void SetRocketLauncherStats(IRocketLauncherProjectileStatsComponent rocket, WeaponStatsData stats)
	{
		rocket.centerDamage = stats.centerDamage;
		rocket.edgeDamage = stats.edgeDamage;
		rocket.damageRadius = stats.damageRadius;
		// Rotation values come in degrees and are stored in radians: 90 becomes about 1.5708.
		rocket.maxRotationSpeedRad = stats.maxRotationSpeed * Mathf.Deg2Rad;
		rocket.maxRotationAccelerationRad = stats.rotationAcceleration * Mathf.Deg2Rad;
		rocket.initialRotationSpeedRad = stats.initialRotationSpeed * Mathf.Deg2Rad;
	}

	private void SetLockOnStats(ILockOnTargetingParametersComponent lockOn, WeaponStatsData stats)
	{
		lockOn.lockTime = stats.lockTime;
		lockOn.fullLockReleaseTime = stats.fullLockReleaseTime;
		lockOn.changeLockTime = stats.changeLockTime;
	}

	private void SetTeslaStats(ITeslaDamageStats tesla, WeaponStatsData stats)
	{
		tesla.teslaCharges = stats.teslaCharges;
		tesla.teslaDamage = stats.teslaDamage;
	}

	private void SetFireTiming(IFireTimingComponent fireTiming, WeaponStatsData stats, ItemDescriptor descriptor)
	{
		fireTiming.delayBetweenShots = stats.cooldownBetweenShots;
		fireTiming.groupFirePeriod = stats.groupFireScales;
		// timingsLoaded is dispatched only after both timing values are set, so listeners read the
		// new values.
		fireTiming.timingsLoaded.Dispatch(ref descriptor);
	}

	private void OnWeaponStatsLoaded(IDictionary<int, WeaponStatsData> weaponStats)
	{
		// The table is stored first, so nodes added from now on are filled in directly by Add.
		_weaponStats = weaponStats;
		ApplyPendingStats();
	}

	private static void OnWeaponStatsLoadFailed(ServiceBehaviour behaviour)
	{
		// Logs the thrown exception if there is one, otherwise a new exception with a resolved
		// message. Either way the error window opens and _weaponStats stays null, so later nodes
		// keep being queued.
		if (behaviour.exceptionThrown != null)
		{
			Debug.LogException(behaviour.exceptionThrown);
		}
		else
		{
			Debug.LogException(new Exception(StringResolver.ResolveString(1518508796)));
		}
		ErrorWindow.ShowServiceErrorWindow(behaviour);
	}
}
