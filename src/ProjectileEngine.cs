/*
 * Moves aeroflak projectiles in straight lines each tick, tests each one first for a proximity
 * detonation and then for a direct ray hit, and applies damage, sends fire and damage commands and
 * dispatches hit events. Add builds a per-projectile scan context, and Remove drops it. Tick
 * updates only projectiles that have a context and then deactivates every queued projectile in one
 * pass, so a projectile reset during a tick stays active until the end of that tick. Damage lists,
 * proximity hits, the checked-rigidbody set, the fire message and the placement snapshot are
 * reused fields, so each result is valid only until the next call that fills it.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class ProjectileEngine : INodeEngine<INode>, IDependencyInjectable, IEngine, INodesEngine, IQueryableNodeEngine, ITickable, ITickableBase
{
	public ProjectileEngine()
	{
	}

	/// <summary>
	/// Only AeroflakProjectileNode entities are routed to Add and Remove.
	/// </summary>
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(AeroflakProjectileNode)
		};
	}

	/// <summary>
	/// Queues the new projectile's ID for deactivation, so its GameObject is switched off at the
	/// end of the next Tick. The shield tag is chosen by isEnemy and the primary-pass flag comes
	/// from isAi.
	/// </summary>
	public void Add(INode e)
	{
		AeroflakProjectileNode aeroflakProjectileNode = e as AeroflakProjectileNode;
		this.pendingDeactivation.Add(aeroflakProjectileNode.ID);
		IProjectileOwnerComponent projectileOwnerComponent = aeroflakProjectileNode.projectileOwnerComponent;
		HitScanner.ScanContext value = new HitScanner.ScanContext
		{
			EntityLookup = this.TargetIdResolver,
			TeamRelations = this.TeamRelations,
			MachineRegistry = this.TargetIdMapper,
			DamageProfiles = this.TeamRegistry,
			ShieldTag = ((!projectileOwnerComponent.isEnemy) ? HitScanner.PrimaryTag : HitScanner.SecondaryTag),
			OwnerMachineId = projectileOwnerComponent.ownerId,
			IsPrimaryPass = projectileOwnerComponent.isAi
		};
		// Dictionary.Add throws if a node with the same ID is added again without a Remove in
		// between.
		this.scanContexts.Add(aeroflakProjectileNode.ID, value);
	}

	public void Remove(INode e)
	{
		AeroflakProjectileNode aeroflakProjectileNode = e as AeroflakProjectileNode;
		this.scanContexts.Remove(aeroflakProjectileNode.ID);
	}

	/// <summary>
	/// Iterates every indexed projectile but skips those without a scan context, and deactivation
	/// runs only after all updates so resets made during the loop take effect together.
	/// </summary>
	public void Tick(float deltaSec)
	{
		ReadOnlyDictionary<int, INode> readOnlyDictionary = this.GetNodesDB().QueryIndexableNodes<AeroflakProjectileNode>();
		using (IEnumerator<KeyValuePair<int, INode>> enumerator = readOnlyDictionary.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, INode> keyValuePair = enumerator.Current;
				if (this.scanContexts.ContainsKey(keyValuePair.Key))
				{
					HitScanner.ScanContext scanContext = this.scanContexts[keyValuePair.Key];
					this.UpdateProjectile(keyValuePair.Value as AeroflakProjectileNode, ref scanContext);
				}
			}
		}
		this.DeactivatePendingProjectiles();
	}

	/// <summary>
	/// Inactive projectiles are skipped. elapsed is measured from the projectile's start time, so
	/// position is recomputed from scratch each frame rather than accumulated.
	/// </summary>
	private void UpdateProjectile(AeroflakProjectileNode node, ref HitScanner.ScanContext context)
	{
		Transform t = node.transformComponent.T;
		if (t.gameObject.activeInHierarchy)
		{
			IProjectileMovementStatsComponent projectileMovementStats = node.projectileMovementStats;
			IProjectileTimeComponent projectileTimeComponent = node.projectileTimeComponent;
			IProjectileOwnerComponent projectileOwnerComponent = node.projectileOwnerComponent;
			IProjectileAliveComponent projectileAliveComponent = node.projectileAliveComponent;
			float elapsed = Time.time - projectileTimeComponent.startTime;
			// On the first update after firing, startPosition is shifted by the owner's rigidbody
			// velocity times elapsed. With elapsed 0.05 and velocity (0,0,20), the start moves 1
			// unit along z. The owner is always looked up as a Player target.
			if (projectileAliveComponent.justFired)
			{
				projectileAliveComponent.justFired = false;
				int ownerMachineId = this.TargetIdMapper.GetValue(TargetType.Player, projectileOwnerComponent.ownerId);
				Vector3 velocity = this.TargetLookup.GetRigidbody(TargetType.Player, ownerMachineId).velocity;
				projectileMovementStats.startPosition += elapsed * velocity;
			}
			// The transform is moved only when nothing was hit; a hit resets the projectile
			// instead.
			if (!this.CheckCollisions(elapsed, node, projectileMovementStats, ref context))
			{
				t.position = this.ComputePosition(elapsed, projectileMovementStats);
			}
		}
	}

	/// <summary>
	/// Pure linear motion with no gravity: startPosition + startVelocity * t, so a velocity of
	/// (0,0,100) at t 0.5 gives an offset of 50 units along z.
	/// </summary>
	private Vector3 ComputePosition(float elapsed, IProjectileMovementStatsComponent movementStats)
	{
		Vector3 offset = movementStats.startVelocity * elapsed;
		return movementStats.startPosition + offset;
	}

	/// <summary>
	/// Samples three positions: one frame back (elapsed minus deltaTime), now (elapsed) and one
	/// frame ahead. With elapsed 1.0 and deltaTime 0.02, the times are 0.98, 1.0 and 1.02.
	/// </summary>
	private bool CheckCollisions(float elapsed, AeroflakProjectileNode node, IProjectileMovementStatsComponent movementStats, ref HitScanner.ScanContext context)
	{
		IProjectileMovementStatsComponent projectileMovementStats = node.projectileMovementStats;
		IProjectileTimeComponent projectileTimeComponent = node.projectileTimeComponent;
		float currentTime = elapsed;
		float previousTime = currentTime;
		float deltaTime = Time.deltaTime;
		previousTime -= deltaTime;
		currentTime = elapsed;
		Vector3 currStart = this.ComputePosition(previousTime, projectileMovementStats);
		Vector3 currEnd = this.ComputePosition(currentTime, projectileMovementStats);
		Vector3 nextEnd = this.ComputePosition(Time.time - projectileTimeComponent.startTime + Time.deltaTime, projectileMovementStats);
		return this.CheckHits(currStart, currEnd, nextEnd, node, ref context);
	}

	/// <summary>
	/// Range is judged from the previous-frame point; with maxRange 300 the limit is 90000 squared
	/// units. Out of range resets the projectile but returns false, so the caller still moves it
	/// this frame. Proximity detonation is tried before the direct hit.
	/// </summary>
	private bool CheckHits(Vector3 start, Vector3 end, Vector3 nextEnd, AeroflakProjectileNode node, ref HitScanner.ScanContext context)
	{
		IProjectileMovementStatsComponent projectileMovementStats = node.projectileMovementStats;
		float travelledSqr = (start - projectileMovementStats.startPosition).sqrMagnitude;
		float maxRangeSqr = node.projectileRangeComponent.maxRange * node.projectileRangeComponent.maxRange;
		if (travelledSqr > maxRangeSqr)
		{
			this.ResetProjectile(node.ID);
			return false;
		}
		bool proximityHit = this.CheckProximityHit(end, nextEnd, node);
		if (proximityHit)
		{
			return true;
		}
		bool directHit = this.CheckDirectHit(start, end, nextEnd, node);
		return directHit;
	}

	/// <summary>
	/// The ray spans from the previous-frame point to the next-frame point, so a fast projectile
	/// cannot skip through a target between frames. The default hit point and normal are the ray
	/// start and the reversed direction.
	/// </summary>
	private bool CheckDirectHit(Vector3 start, Vector3 end, Vector3 nextEnd, AeroflakProjectileNode node)
	{
		int projectileId = node.ID;
		Vector3 direction;
		float distance;
		HitScanner.ScanRay ray = this.BuildRay(start, nextEnd, out direction, out distance);
		HitResult hitResult = new HitResult();
		hitResult.hitPoint = start;
		hitResult.normal = -direction;
		HitScanner.ScanContext scanContext = this.scanContexts[projectileId];
		scanContext.Set(node.projectileOwnerComponent.ownerId, node.projectileOwnerComponent.isAi, (!node.projectileOwnerComponent.isEnemy) ? HitScanner.PrimaryTag : HitScanner.SecondaryTag);
		bool hit = HitScanner.ScanPair(ref ray, ref ray, ref scanContext, ref hitResult);
		if (hit)
		{
			TargetType targetType = hitResult.targetType;
			// Stays true unless an enemy machine with a rigidbody was hit; hits on non-machine
			// targets, on machines without a rigidbody, or on the owner's team are reported as
			// environment hits.
			bool reportAsEnvironment = true;
			bool hitOwnTeam = false;
			bool hasRigidbody = LayerClassifier.IsMachineTarget(targetType);
			if (hasRigidbody)
			{
				Rigidbody rigidbody = this.TargetLookup.GetRigidbody(targetType, hitResult.hitTargetMachineId);
				if (rigidbody != null)
				{
					int machineId = this.GetMachineId(rigidbody, targetType);
					hitOwnTeam = this.IsSameTeam(machineId, targetType, node.projectileOwnerComponent);
					if (!hitOwnTeam)
					{
						reportAsEnvironment = false;
						// A target with ground within clearance takes direct damage at the hit
						// cell; an airborne one takes splash damage centred on the hit point.
						bool appliesDirectDamage = GameObjectResolver.HasGroundWithinClearance(rigidbody, targetType, node.aeroflakProjectileStats.groundClearance, this.TargetIdResolver, this.GroundChecker);
						if (appliesDirectDamage)
						{
							this.ApplyDirectDamage(hitResult, node);
						}
						else
						{
							this.ApplySplashDamage(hitResult.hitPoint, machineId, targetType, node);
						}
					}
				}
			}
			if (reportAsEnvironment)
			{
				this.ReportEnvironmentHit(hitResult.hitPoint, hitResult.normal, hitOwnTeam, targetType, node);
			}
			// Any direct hit, damaging or not, resets the projectile.
			this.ResetProjectile(projectileId);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Looks for Player targets inside explosionRadius around the current point. The checked set is
	/// cleared per call so a machine with several colliders is considered once. The first target
	/// that detonates ends the search.
	/// </summary>
	private bool CheckProximityHit(Vector3 end, Vector3 nextEnd, AeroflakProjectileNode node)
	{
		IProjectileMovementStatsComponent projectileMovementStats = node.projectileMovementStats;
		IAeroflakProjectileStatsComponent aeroflakProjectileStats = node.aeroflakProjectileStats;
		float stepDistance = projectileMovementStats.speed * Time.deltaTime;
		this.checkedRigidbodies.Clear();
		Collider[] colliders = Physics.OverlapSphere(end, aeroflakProjectileStats.explosionRadius, LayerMasks.LayerMask02);
		TargetType destructableTargetTypes = TargetType.Player;
		for (int i = 0; i < colliders.Length; i++)
		{
			Transform transform = colliders[i].transform;
			GameObject go = GameObjectResolver.GetRootGameObject(transform);
			int targetId = this.TargetIdResolver.GetId(destructableTargetTypes, go);
			Rigidbody rigidbody = this.TargetLookup.GetRigidbody(destructableTargetTypes, targetId);
			bool isValidTarget = this.IsValidProximityTarget(rigidbody, destructableTargetTypes, targetId, node);
			if (isValidTarget)
			{
				bool detonated = this.TryProximityDetonate(rigidbody, end, nextEnd, stepDistance, destructableTargetTypes, node);
				if (detonated)
				{
					this.ResetProjectile(node.ID);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The rigidbody is marked as checked before any test, so a target rejected for any reason is
	/// not retried within the same sphere query.
	/// </summary>
	private bool IsValidProximityTarget(Rigidbody rigidbody, TargetType targetType, int targetId, AeroflakProjectileNode node)
	{
		bool alreadyChecked = this.checkedRigidbodies.Contains(rigidbody);
		bool result;
		if (alreadyChecked)
		{
			result = false;
		}
		else
		{
			this.checkedRigidbodies.Add(rigidbody);
			bool notTargetable = !this.IsTargetable(targetId);
			if (notTargetable)
			{
				result = false;
			}
			else
			{
				bool isBehind = IsBehindProjectile(rigidbody.worldCenterOfMass, node.projectileMovementStats);
				if (isBehind)
				{
					result = false;
				}
				else
				{
					int machineId = this.TargetIdMapper.GetParent(targetType, targetId);
					bool sameTeam = this.IsSameTeam(machineId, targetType, node.projectileOwnerComponent);
					result = (!sameTeam);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// An ID is excluded only when a MachineNode exists for it and that machine reports it is
	/// destroyed; IDs with no MachineNode count as targetable.
	/// </summary>
	private bool IsTargetable(int targetId)
	{
		MachineNode machineNode;
		bool excluded = this.GetNodesDB().QueryNode<MachineNode>(targetId, out machineNode) && !machineNode.machineData.IsNotDestroyed();
		return !excluded;
	}

	/// <summary>
	/// Compares against the launch point and direction, not the current position. With velocity
	/// (0,0,1), a target at startPosition + (0,0,-5) gives a dot product of -5, so it counts as
	/// behind.
	/// </summary>
	private static bool IsBehindProjectile(Vector3 position, IProjectileMovementStatsComponent movementStats)
	{
		Vector3 rhs = position - movementStats.startPosition;
		return Vector3.Dot(rhs, movementStats.startVelocity) < 0f;
	}

	/// <summary>
	/// Targets near the ground never trigger proximity detonation. Otherwise the shell detonates
	/// once the gap is about to grow: each side is advanced one frame, the target by its velocity
	/// and the shell to nextEnd, and a gap going from 4 to 5 (16 to 25 squared) triggers it. Splash
	/// is centred on RandomSource.dst of end, nextEnd and the target's centre of mass.
	/// </summary>
	private bool TryProximityDetonate(Rigidbody rigidbody, Vector3 end, Vector3 nextEnd, float stepDistance, TargetType targetType, AeroflakProjectileNode node)
	{
		bool result;
		if (GameObjectResolver.HasGroundWithinClearance(rigidbody, targetType, node.aeroflakProjectileStats.groundClearance, this.TargetIdResolver, this.GroundChecker))
		{
			result = false;
		}
		else
		{
			float currentDistanceSqr = (rigidbody.worldCenterOfMass - end).sqrMagnitude;
			float nextDistanceSqr = (rigidbody.worldCenterOfMass + rigidbody.velocity * Time.deltaTime - nextEnd).sqrMagnitude;
			if (nextDistanceSqr > currentDistanceSqr)
			{
				int machineId = this.GetMachineId(rigidbody, targetType);
				Vector3 position = RandomSource.dst(end, nextEnd, rigidbody.worldCenterOfMass);
				this.ApplySplashDamage(position, machineId, targetType, node);
				result = true;
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Queues the ID, then looks up that same last entry to dispatch the reset event. The
	/// GameObject itself is only deactivated at the end of Tick, and an ID queued twice is simply
	/// deactivated twice.
	/// </summary>
	private void ResetProjectile(int projectileId)
	{
		this.pendingDeactivation.Add(projectileId);
		AeroflakProjectileNode aeroflakProjectileNode;
		bool found = this.GetNodesDB().QueryNode<AeroflakProjectileNode>(this.pendingDeactivation[this.pendingDeactivation.Count - 1], out aeroflakProjectileNode);
		if (found)
		{
			int nodeId = aeroflakProjectileNode.ID;
			aeroflakProjectileNode.projectileAliveComponent.resetProjectile.Dispatch(ref nodeId);
		}
	}

	/// <summary>
	/// A negative machine ID, such as the -1 from GetMachineId, never counts as the owner's team.
	/// </summary>
	private bool IsSameTeam(int machineId, TargetType targetType, IProjectileOwnerComponent owner)
	{
		bool result;
		if (machineId < 0)
		{
			result = false;
		}
		else
		{
			int ownerTeam = this.TeamRelations.GetTargetTeam(targetType, machineId);
			result = (owner.ownerTeam == ownerTeam);
		}
		return result;
	}

	/// <summary>
	/// Resolves a rigidbody to its parent machine ID through the root GameObject; returns -1 for a
	/// null rigidbody.
	/// </summary>
	private int GetMachineId(Rigidbody rigidbody, TargetType targetType)
	{
		int result;
		if (rigidbody == null)
		{
			result = -1;
		}
		else
		{
			GameObject go = GameObjectResolver.GetRootGameObject(rigidbody.transform);
			int targetId = this.TargetIdResolver.GetId(targetType, go);
			int machineId = this.TargetIdMapper.GetParent(targetType, targetId);
			result = machineId;
		}
		return result;
	}

	/// <summary>
	/// Clears and refills the shared healthChanges list and returns that same list, so the next
	/// damage computation overwrites it.
	/// </summary>
	private List<RayHitInfo> ComputeDirectDamage(InventoryItem hitItem, HitResult hitResult, BadgeEventSource machine, Rigidbody rigidbody, IProjectileDamageStatsComponent damageStats)
	{
		TargetType targetType = hitResult.targetType;
		this.healthChanges.Clear();
		Dictionary<InventoryItem, int> damageByItem = this.DamageCalculator.adym(hitItem, damageStats.damage, damageStats, machine, rigidbody, targetType);
		this.DamageCalculator.adyp(hitResult.hitTargetMachineId, damageByItem, ref this.healthChanges, targetType, machine);
		return this.healthChanges;
	}

	/// <summary>
	/// Adds one damage entry per proximity hit into the shared list, passing damageProximityHit
	/// where the direct path passes damageStats.damage.
	/// </summary>
	private List<RayHitInfo> ComputeSplashDamage(ICollection<ProximityHit> hits, TargetType targetType, IProjectileDamageStatsComponent damageStats, IAeroflakProjectileStatsComponent aeroflakStats)
	{
		this.healthChanges.Clear();
		foreach (ProximityHit hit in hits)
		{
			BadgeEventSource machine = this.TeamRegistry.Get(targetType, hit.hitMachineId);
			Rigidbody rigidbody = this.TargetLookup.GetRigidbody(targetType, hit.hitMachineId);
			Dictionary<InventoryItem, int> damageByItem = this.DamageCalculator.adym(hit.damage, aeroflakStats.damageProximityHit, damageStats, machine, rigidbody, targetType);
			this.DamageCalculator.adyp(hit.hitMachineId, damageByItem, ref this.healthChanges, targetType, machine);
		}
		return this.healthChanges;
	}

	/// <summary>
	/// Does nothing unless the owner reports damage. It is return fire when the target machine is
	/// the owner itself. If no machine took damage, a splash fire action is still sent as an
	/// environment hit. The splash hit event is dispatched in both cases.
	/// </summary>
	private void ApplySplashDamage(Vector3 position, int machineId, TargetType targetType, AeroflakProjectileNode node)
	{
		bool reportDamage = node.projectileOwnerComponent.reportDamage;
		if (reportDamage)
		{
			ICollection<ProximityHit> hits = this.FindProximityHits(position, node.aeroflakProjectileStats.damageProximityHit, node.aeroflakProjectileStats.damageRadius);
			List<RayHitInfo> list = this.ComputeSplashDamage(hits, targetType, node.projectileDamageStats, node.aeroflakProjectileStats);
			bool isReturnFire = machineId == node.projectileOwnerComponent.ownerId;
			if (list.Count > 0)
			{
				this.SendDamage(list, position, targetType, node.transformComponent.T.position, node.transformComponent.T.forward, node.projectileOwnerComponent.machineId, node.itemDescriptorComponent.itemDescriptor);
			}
			else
			{
				this.SendFireAction(position, node.transformComponent.T.forward, true, isReturnFire, TargetType.Environment, node);
			}
			bool isOwner = this.TeamRelations.IsLocalPlayer(targetType, machineId);
			HitInfo value = new HitInfo(targetType, node.itemDescriptorComponent.itemDescriptor, node.projectileOwnerComponent.isEnemy, true, isReturnFire, position, Quaternion.identity, Vector3.up, false, isOwner, true, false, null, true, false);
			node.hitSomethingComponent.hitEnemySplash.Dispatch(ref value);
		}
	}

	/// <summary>
	/// Damage goes to the item at the hit cell, and a positive shieldAmount on it marks a shield
	/// hit. Team bases and fusion towers raise the protonium event; other targets raise the shield
	/// or enemy event.
	/// </summary>
	private void ApplyDirectDamage(HitResult hitResult, AeroflakProjectileNode node)
	{
		bool reportDamage = node.projectileOwnerComponent.reportDamage;
		if (reportDamage)
		{
			Vector3 hitPoint = hitResult.hitPoint;
			TargetType targetType = hitResult.targetType;
			BadgeEventSource machine = this.TeamRegistry.Get(targetType, hitResult.hitTargetMachineId);
			int parentId = this.TargetIdMapper.GetParent(targetType, hitResult.hitTargetMachineId);
			Rigidbody rigidbody = this.TargetLookup.GetRigidbody(targetType, hitResult.hitTargetMachineId);
			InventoryItem hitItem = ShotKeyFactory.GetItemAtCell(hitResult.cellHit.Cell, machine);
			bool hitShield = hitItem.shieldAmount > 0;
			List<RayHitInfo> list = this.ComputeDirectDamage(hitItem, hitResult, machine, rigidbody, node.projectileDamageStats);
			this.SendDamage(list, hitResult.hitPoint, targetType, node.transformComponent.T.position, hitResult.normal, node.projectileOwnerComponent.machineId, node.itemDescriptorComponent.itemDescriptor);
			bool isEnemy = this.TeamRelations.IsLocalPlayer(targetType, parentId);
			bool isOwner = this.TeamRelations.IsLocalPlayer(targetType, node.projectileOwnerComponent.ownerId);
			HitInfo value = new HitInfo(targetType, node.itemDescriptorComponent.itemDescriptor, node.projectileOwnerComponent.isEnemy, true, false, hitPoint, Quaternion.identity, hitResult.normal, hitShield, isEnemy, isOwner, false, rigidbody, true, false);
			switch (targetType)
			{
			case TargetType.TeamBase:
			case TargetType.FusionTower:
				node.hitSomethingComponent.hitProtonium.Dispatch(ref value);
				break;
			default:
				if (hitShield)
				{
					node.hitSomethingComponent.hitShield.Dispatch(ref value);
				}
				else
				{
					node.hitSomethingComponent.hitEnemy.Dispatch(ref value);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sends a splash fire action and a splash hit event for the environment, without computing
	/// damage and without checking reportDamage.
	/// </summary>
	private void ReportEnvironmentSplash(Vector3 hitPoint, AeroflakProjectileNode node)
	{
		this.SendFireAction(hitPoint, node.transformComponent.T.forward, true, false, TargetType.Environment, node);
		HitInfo value = new HitInfo(TargetType.Environment, node.itemDescriptorComponent.itemDescriptor, node.projectileOwnerComponent.isEnemy, true, false, hitPoint, Quaternion.identity, Vector3.up, false, false, false, false, null, true, false);
		node.hitSomethingComponent.hitEnemySplash.Dispatch(ref value);
	}

	/// <summary>
	/// Guarded by reportDamage. Own-team hits raise hitSelf, fusion shields raise hitFusionShield
	/// and everything else raises hitEnvironment; the effect rotation faces along the surface
	/// normal.
	/// </summary>
	private void ReportEnvironmentHit(Vector3 hitPoint, Vector3 normal, bool hitOwnTeam, TargetType targetType, AeroflakProjectileNode node)
	{
		bool reportDamage = node.projectileOwnerComponent.reportDamage;
		if (reportDamage)
		{
			this.SendFireAction(hitPoint, normal, false, hitOwnTeam, targetType, node);
			Quaternion hitRotation = Quaternion.LookRotation(normal);
			HitInfo value = new HitInfo(targetType, node.itemDescriptorComponent.itemDescriptor, node.projectileOwnerComponent.isEnemy, false, hitOwnTeam, hitPoint, hitRotation, Vector3.up, false, false, false, false, null, true, false);
			if (hitOwnTeam)
			{
				node.hitSomethingComponent.hitSelf.Dispatch(ref value);
			}
			else
			{
				if (targetType != TargetType.FusionShield)
				{
					node.hitSomethingComponent.hitEnvironment.Dispatch(ref value);
				}
				else
				{
					node.hitSomethingComponent.hitFusionShield.Dispatch(ref value);
				}
			}
		}
	}

	/// <summary>
	/// Skips candidates whose parent machine is on the local team and keeps only the nearest item
	/// per machine. The returned collection is the live Values of a reused dictionary, so the next
	/// call replaces its contents.
	/// </summary>
	private ICollection<ProximityHit> FindProximityHits(Vector3 origin, int damage, float radius)
	{
		ProjectileHitResolver.HitQuery query = new ProjectileHitResolver.HitQuery
		{
			origin = origin,
			radius = radius
		};
		ProjectileHitResolver.HitContext context = new ProjectileHitResolver.HitContext
		{
			registry = this.TargetIdResolver,
			rigidbodies = this.TargetLookup,
			machines = this.TeamRegistry
		};
		ProjectileHitResolver.HitResultSet resultSet = ProjectileHitResolver.Resolve(ref query, ref context);
		this.proximityHits.Clear();
		TargetType destructableTargetTypes = TargetType.Player;
		foreach (KeyValuePair<int, ProjectileHitResolver.HitEntry> keyValuePair in resultSet.nearestHits)
		{
			int targetId = keyValuePair.Key;
			ProjectileHitResolver.HitEntry entry = keyValuePair.Value;
			int parentId = this.TargetIdMapper.GetParent(destructableTargetTypes, targetId);
			bool excluded = this.TeamRelations.IsOnLocalTeam(destructableTargetTypes, parentId);
			if (!excluded)
			{
				this.UpdateNearestHit(this.proximityHits, origin, targetId, damage, entry.hitTarget, destructableTargetTypes);
			}
		}
		return this.proximityHits.Values;
	}

	/// <summary>
	/// Item world position is the rigidbody position plus its rotation applied to the cell centre.
	/// The stored distance starts at float max, so the first item for a machine is always kept, and
	/// later items replace it only when strictly nearer, so ties keep the first.
	/// </summary>
	private void UpdateNearestHit(Dictionary<int, ProximityHit> hits, Vector3 origin, int machineId, int damage, InventoryItem hitItem, TargetType targetType)
	{
		Rigidbody rigidbody = this.TargetLookup.GetRigidbody(targetType, machineId);
		Vector3 itemPosition = rigidbody.position + rigidbody.rotation * AimMath.GetCellCenter(hitItem.cubeGridPos, targetType);
		float distanceSqr = (itemPosition - origin).sqrMagnitude;
		float nearestSqr = 3.40282347E+38f;
		ProximityHit existing;
		bool found = this.proximityHits.TryGetValue(machineId, out existing);
		if (found)
		{
			Vector3 existingPosition = rigidbody.position + rigidbody.rotation * AimMath.GetCellCenter(existing.damage.cubeGridPos, targetType);
			nearestSqr = (existingPosition - origin).sqrMagnitude;
		}
		bool isNearer = distanceSqr < nearestSqr;
		if (isNearer)
		{
			this.proximityHits[machineId] = new ProximityHit
			{
				hitMachineId = machineId,
				damage = hitItem,
				sourceId = damage
			};
		}
	}

	/// <summary>
	/// An empty change list sends nothing. The first change picks the rigidbody and cell, and
	/// normal_big runs from that cell's world position to the hit point. The reused snapshot is
	/// overwritten before each dispatch.
	/// </summary>
	private void SendDamage(List<RayHitInfo> changes, Vector3 hitPoint, TargetType targetType, Vector3 shotOrigin, Vector3 direction, int shooterId, ItemDescriptor itemDescriptor)
	{
		bool hasChanges = changes.Count > 0;
		if (hasChanges)
		{
			RayHitInfo firstHit = changes[0];
			Rigidbody rigidbody = this.TargetLookup.GetRigidbody(targetType, firstHit.vin);
			Vector3 nodePosition = AimMath.GetNodeWorldPosition(firstHit.hitCell, rigidbody, targetType);
			Vector3 normal_big = hitPoint - nodePosition;
			this.placementSnapshot.SetPlacement(shotOrigin, hitPoint, normal_big, direction, shooterId, itemDescriptor, changes, this.ShotIdProvider.ElapsedSeconds());
			this.DispatchDamageCommand(targetType, this.placementSnapshot);
		}
	}

	/// <summary>
	/// One message and one command instance serve every call; Inject has to precede Execute.
	/// </summary>
	private void SendFireAction(Vector3 hitPoint, Vector3 direction, bool isSplash, bool hitOwnTeam, TargetType targetType, AeroflakProjectileNode node)
	{
		this.fireMessage.ApplyFireState(node.projectileOwnerComponent.machineId, node.itemDescriptorComponent.itemDescriptor, hitPoint, direction, isSplash, hitOwnTeam, this.ShotIdProvider.ElapsedSeconds(), targetType);
		this.fireCommand.Inject(this.fireMessage);
		this.fireCommand.Execute();
	}

	private HitScanner.ScanRay BuildRay(Vector3 from, Vector3 to, out Vector3 direction, out float distance)
	{
		direction = to - from;
		distance = direction.magnitude;
		direction /= distance;
		return new HitScanner.ScanRay
		{
			Origin = from,
			Direction = direction,
			Range = distance
		};
	}

	/// <summary>
	/// IDs whose nodes are no longer in the database are skipped, and the queue is cleared even
	/// when empty.
	/// </summary>
	private void DeactivatePendingProjectiles()
	{
		bool hasPending = this.pendingDeactivation.Count > 0;
		if (hasPending)
		{
			for (int i = 0; i < this.pendingDeactivation.Count; i++)
			{
				AeroflakProjectileNode aeroflakProjectileNode;
				bool found = this.GetNodesDB().QueryNode<AeroflakProjectileNode>(this.pendingDeactivation[i], out aeroflakProjectileNode);
				if (found)
				{
					aeroflakProjectileNode.transformComponent.T.gameObject.SetActive(false);
				}
			}
		}
		this.pendingDeactivation.Clear();
	}

	/// <summary>
	/// Only Player, TeamBase and FusionTower targets produce a damage command; any other type sends
	/// nothing.
	/// </summary>
	private void DispatchDamageCommand(TargetType targetType, PlacedItemSnapshot snapshot)
	{
		switch (targetType)
		{
		case TargetType.Player:
			this.fireAtPlayerCommand.Inject(snapshot).Execute();
			break;
		default:
			if (targetType == TargetType.TeamBase)
			{
				this.teamBaseHitCommand.Inject(snapshot).Execute();
			}
			else if (targetType == TargetType.FusionTower)
			{
				this.fireAtTowerCommand.Inject(snapshot).Execute();
			}
			break;
		}
	}

	/// <summary>
	/// A missing item at the cell counts as no shield.
	/// </summary>
	private bool IsShieldHit(int machineId, Byte3 cube, TargetType targetType)
	{
		BadgeEventSource machine = this.TeamRegistry.Get(targetType, machineId);
		InventoryItem otherBlock = ShotKeyFactory.GetItemAtCell(cube, machine);
		bool isShield = otherBlock != null && otherBlock.shieldAmount > 0;
		return isShield;
	}

	private IEngineNodeDB GetNodesDB()
	{
		return this.nodesDb;
	}

	/// <summary>
	/// The command instances are built once here, so Tick must not run before injection finishes.
	/// </summary>
	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.fireAtPlayerCommand = SceneLoader.Build<FireWeaponAtPlayerCommand>();
		this.teamBaseHitCommand = SceneLoader.Build<TeamBaseHitEngine>();
		this.fireAtTowerCommand = SceneLoader.Build<FireWeaponAtTowerCommand>();
		this.fireCommand = SceneLoader.Build<avf>();
	}

	/// <summary>
	/// Write-only; GetNodesDB returns whatever was last assigned here.
	/// </summary>
	public IEngineNodeDB nodesDB
	{
		set
		{
			this.nodesDb = value;
		}
	}

	[Inject]
	public MachineRegistry TeamRegistry
	{
		get
		{
			return this.teamRegistry;
		}
		private set
		{
			this.teamRegistry = value;
		}
	}

	[Inject]
	public TargetRigidbodyRegistry TargetLookup
	{
		get
		{
			return this.targetLookup;
		}
		private set
		{
			this.targetLookup = value;
		}
	}

	[Inject]
	public GameObjectMap TargetIdResolver
	{
		get
		{
			return this.targetIdResolver;
		}
		private set
		{
			this.targetIdResolver = value;
		}
	}

	[Inject]
	public ParentChildIndex TargetIdMapper
	{
		get
		{
			return this.targetIdMapper;
		}
		private set
		{
			this.targetIdMapper = value;
		}
	}

	[Inject]
	public ITargetRegistry TeamRelations
	{
		get
		{
			return this.teamRelations;
		}
		private set
		{
			this.teamRelations = value;
		}
	}

	[Inject]
	public HitAccumulator DamageCalculator
	{
		get
		{
			return this.damageCalculator;
		}
		private set
		{
			this.damageCalculator = value;
		}
	}

	[Inject]
	public CommandBuilder SceneLoader
	{
		get
		{
			return this.sceneLoader;
		}
		private set
		{
			this.sceneLoader = value;
		}
	}

	[Inject]
	public GameObjectPool ProjectilePool
	{
		get
		{
			return this.projectilePool;
		}
		private set
		{
			this.projectilePool = value;
		}
	}

	[Inject]
	public MachineSpawner3 GroundChecker
	{
		get
		{
			return this.groundChecker;
		}
		private set
		{
			this.groundChecker = value;
		}
	}

	[Inject]
	public ElapsedTimer ShotIdProvider
	{
		private get
		{
			return this.shotIdProvider;
		}
		set
		{
			this.shotIdProvider = value;
		}
	}

	/// <summary>
	/// Per-call deduplication for CheckProximityHit.
	/// </summary>
	private HashSet<Rigidbody> checkedRigidbodies = new HashSet<Rigidbody>();

	private FireActionMessage fireMessage = new FireActionMessage();

	private PlacedItemSnapshot placementSnapshot = new PlacedItemSnapshot();

	/// <summary>
	/// IDs whose GameObjects are switched off at the end of Tick; filled by Add and
	/// ResetProjectile.
	/// </summary>
	private FasterList<int> pendingDeactivation = new FasterList<int>();

	private avf fireCommand;

	private FireWeaponAtPlayerCommand fireAtPlayerCommand;

	private TeamBaseHitEngine teamBaseHitCommand;

	private FireWeaponAtTowerCommand fireAtTowerCommand;

	/// <summary>
	/// Keyed by projectile node ID; a projectile without an entry is not updated by Tick.
	/// </summary>
	private Dictionary<int, HitScanner.ScanContext> scanContexts = new Dictionary<int, HitScanner.ScanContext>();

	private MachineRegistry teamRegistry;

	private TargetRigidbodyRegistry targetLookup;

	private GameObjectMap targetIdResolver;

	private ParentChildIndex targetIdMapper;

	private ITargetRegistry teamRelations;

	private HitAccumulator damageCalculator;

	private CommandBuilder sceneLoader;

	private GameObjectPool projectilePool;

	private MachineSpawner3 groundChecker;

	private ElapsedTimer shotIdProvider;

	private IEngineNodeDB nodesDb;

	/// <summary>
	/// Shared output of both damage computations, which clear it before filling it.
	/// </summary>
	private List<RayHitInfo> healthChanges = new List<RayHitInfo>(20);

	/// <summary>
	/// Keyed by machine ID, holding at most one nearest item per machine.
	/// </summary>
	private Dictionary<int, ProximityHit> proximityHits = new Dictionary<int, ProximityHit>(4);

	/// <summary>
	/// damage holds the item nearest the blast origin, sourceId holds the damage value passed to
	/// FindProximityHits, and hitMachineId holds the target's machine ID.
	/// </summary>
	public struct ProximityHit
	{
		public InventoryItem damage;

		public int sourceId;

		public int hitMachineId;
	}
}
