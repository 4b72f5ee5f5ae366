/*
 * Detects hits for laser, rail and nano projectiles and turns each hit into damage, feedback
 * events and a fire message. Nodes are kept by ID between Add and Remove. For each projectile that
 * is active, alive and not yet disabled, every Tick casts a ray from its current predicted
 * position to its next one. On a hit, the results are stored on the damage component, weapon
 * damage is dispatched, the first result is reported, and the projectile is moved to the hit point
 * and disabled, so later ticks skip it. Reporting separates enemy machine hits, which raise
 * shield, enemy or protonium events, from all other hits. Those raise self, fusion shield or
 * environment events and execute the fire command built when dependencies are injected.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class ProjectileHitEngine : INodeEngine<INode>, IDependencyInjectable, IQueryableNodeEngine, INodesEngine, IEngine, ITickable, ITickableBase
{
	private avf fireCommand;

	private MachineRegistry machineRegistry;

	private TargetRigidbodyRegistry rigidbodyRegistry;

	private GameObjectMap gameObjectMap;

	private ParentChildIndex parentChildIndex;

	private ITargetRegistry targetRegistry;

	private HitAccumulator hitAccumulator;

	private ITargetRegistry allyChecker;

	private CommandBuilder commandBuilder;

	private ElapsedTimer timer;

	private IEngineNodeDB nodesDb;

	/// <summary>
	/// Registered projectiles keyed by node ID; Add throws on a duplicate ID and Remove ignores an
	/// unknown one.
	/// </summary>
	private Dictionary<int, ProjectileNode> projectiles = new Dictionary<int, ProjectileNode>();

	/// <summary>
	/// A single message object reused for every reported hit; each report overwrites its state just
	/// before the command runs.
	/// </summary>
	private FireActionMessage fireMessage = new FireActionMessage();

	/// <summary>
	/// Runs after the injected properties are filled, so ServiceFactory is available to build the
	/// fire command that ReportHit executes.
	/// </summary>
	void IDependencyInjectable.OnDependenciesInjected()
	{
		fireCommand = ServiceFactory.Build<avf>();
	}

	[Inject]
	internal MachineRegistry MachineRegistry
	{
		get
		{
			return machineRegistry;
		}
		private set
		{
			machineRegistry = value;
		}
	}

	[Inject]
	internal TargetRigidbodyRegistry SimulationContext
	{
		get
		{
			return rigidbodyRegistry;
		}
		private set
		{
			rigidbodyRegistry = value;
		}
	}

	[Inject]
	internal GameObjectMap TargetingRules
	{
		get
		{
			return gameObjectMap;
		}
		private set
		{
			gameObjectMap = value;
		}
	}

	[Inject]
	internal ParentChildIndex WeaponRegistry
	{
		get
		{
			return parentChildIndex;
		}
		private set
		{
			parentChildIndex = value;
		}
	}

	[Inject]
	internal ITargetRegistry AllianceRules
	{
		get
		{
			return targetRegistry;
		}
		private set
		{
			targetRegistry = value;
		}
	}

	[Inject]
	internal HitAccumulator DamageCalculator
	{
		get
		{
			return hitAccumulator;
		}
		private set
		{
			hitAccumulator = value;
		}
	}

	[Inject]
	internal ITargetRegistry AllyChecker
	{
		get
		{
			return allyChecker;
		}
		private set
		{
			allyChecker = value;
		}
	}

	[Inject]
	internal CommandBuilder ServiceFactory
	{
		get
		{
			return commandBuilder;
		}
		private set
		{
			commandBuilder = value;
		}
	}

	[Inject]
	internal ElapsedTimer ProjectileRandom
	{
		get
		{
			return timer;
		}
		private set
		{
			timer = value;
		}
	}

	public Type[] AcceptedNodes()
	{
		return new Type[3]
		{
			typeof(LaserProjectileNode),
			typeof(RailProjectileNode),
			typeof(NanoProjectileNode)
		};
	}

	public void Add(INode obj)
	{
		// Only the three accepted node kinds are registered; any other node is ignored here and in
		// Remove.
		if (obj is LaserProjectileNode || obj is RailProjectileNode || obj is NanoProjectileNode)
		{
			ProjectileNode projectileNode = obj as ProjectileNode;
			projectiles.Add(projectileNode.ID, projectileNode);
		}
	}

	public void Remove(INode obj)
	{
		if (obj is LaserProjectileNode || obj is RailProjectileNode || obj is NanoProjectileNode)
		{
			ProjectileNode projectileNode = obj as ProjectileNode;
			int key = projectileNode.ID;
			projectiles.Remove(key);
		}
	}

	public void Tick(float dt)
	{
		Dictionary<int, ProjectileNode>.Enumerator enumerator = projectiles.GetEnumerator();
		while (enumerator.MoveNext())
		{
			ProcessProjectile(enumerator.Current.Value);
		}
	}

	private void ProcessProjectile(ProjectileNode node)
	{
		// CheckHits sets disabled after a hit, so a projectile stops being scanned after its first
		// hit for as long as the flag stays set.
		if (node.transformComponent.T.gameObject.activeInHierarchy && node.projectileAliveComponent.active && !node.projectileStateComponent.disabled)
		{
			CheckProjectile(node);
		}
	}

	private void CheckProjectile(ProjectileNode node)
	{
		IPredictedProjectilePositionComponent predictedProjectilePosition = node.predictedProjectilePosition;
		CheckHits(predictedProjectilePosition.currentPos, predictedProjectilePosition.nextPos, node);
	}

	private void CheckHits(Vector3 currentPos, Vector3 nextPos, ProjectileNode node)
	{
		HitResult[] array;
		int numHits;
		bool flag = Raycast(node, out array, out numHits);
		if (flag)
		{
			// Hits and numHits are stored before the weapon damage dispatch, which passes only the
			// node ID. Only the first result is then reported, and the projectile is moved to it.
			node.weaponDamageComponent.hitResults = array;
			node.weaponDamageComponent.numHits = numHits;
			DispatchWeaponDamage(node);
			ReportHit(node, array[0]);
			node.transformComponent.T.position = array[0].hitPoint;
			node.projectileStateComponent.disabled = true;
		}
	}

	private bool Raycast(ProjectileNode node, out HitResult[] hits, out int numHits)
	{
		Vector3 currentPos = node.predictedProjectilePosition.currentPos;
		Vector3 nextPos = node.predictedProjectilePosition.nextPos;
		HitScanner.ScanRay raycast = BuildRay(currentPos, nextPos, out var direction, out var magnitude);
		HitScanner.ScanContext context = default(HitScanner.ScanContext);
		context.EntityLookup = TargetingRules;
		context.TeamRelations = AllianceRules;
		context.MachineRegistry = WeaponRegistry;
		context.DamageProfiles = MachineRegistry;
		// The shield tag depends on whether the owner is an enemy, AI owners set IsPrimaryPass,
		// and the owner's id travels with the scan.
		context.ShieldTag = node.projectileOwnerComponent.isEnemy ? HitScanner.SecondaryTag : HitScanner.PrimaryTag;
		context.OwnerMachineId = node.projectileOwnerComponent.ownerId;
		context.IsPrimaryPass = node.projectileOwnerComponent.isAi;
		HitScanner.ScanContext c = context;
		// The buffer holds up to hitDepth hits; numHits tells how many entries ScanBuffered
		// filled, and array[0] is the one reported.
		hits = new HitResult[node.weaponDamageComponent.hitDepth];
		return HitScanner.ScanBuffered(ref raycast, ref c, hits, out numHits, node.weaponDamageComponent.hitDepth);
	}

	private HitScanner.ScanRay BuildRay(Vector3 from, Vector3 to, out Vector3 direction, out float distance)
	{
		// The direction is normalised by the distance: from (0,0,0) to (0,0,4) it gives direction
		// (0,0,1) and range 4, so the scan covers exactly the segment travelled this step.
		direction = to - from;
		distance = direction.magnitude;
		direction /= distance;
		HitScanner.ScanRay result = default(HitScanner.ScanRay);
		result.Origin = from;
		result.Direction = direction;
		result.Range = distance;
		return result;
	}

	private void DispatchWeaponDamage(ProjectileNode node)
	{
		IWeaponDamageComponent weaponDamageComponent = node.weaponDamageComponent;
		int value = node.ID;
		weaponDamageComponent.weaponDamage.Dispatch(ref value);
	}

	private void ReportHit(ProjectileNode node, HitResult hit)
	{
		IProjectileOwnerComponent projectileOwnerComponent = node.projectileOwnerComponent;
		// Nothing is reported, and no fire message is sent, unless the owner component asks for
		// damage reports; weapon damage has already been dispatched by this point.
		if (!projectileOwnerComponent.reportDamage)
		{
			return;
		}
		TargetType targetType = hit.targetType;
		bool dispatchOwnHit = true;
		// Only machine targets with a registered rigidbody can take the enemy or ally paths. Every
		// other hit falls through to the own-hit path below with dispatchOwnHit still true.
		if (LayerClassifier.IsMachineTarget(targetType))
		{
			Rigidbody rigidbody = SimulationContext.GetRigidbody(targetType, hit.hitTargetMachineId);
			if (rigidbody != null)
			{
				// The hit machine id is mapped to its parent before the IsLocalPlayer check; the
				// two IsLocalPlayer results are passed along as isEnemy and isOwnerEnemy.
				int machineIDFromGameobject = WeaponRegistry.GetParent(targetType, hit.hitTargetMachineId);
				bool isEnemy = AllianceRules.IsLocalPlayer(targetType, machineIDFromGameobject);
				bool isOwnerEnemy = AllianceRules.IsLocalPlayer(TargetType.Player, projectileOwnerComponent.ownerId);
				Quaternion hitRotation = Quaternion.LookRotation(hit.normal);
				// A hit counts as an enemy hit only when it is none of ally, self or own base.
				// Only this path clears dispatchOwnHit, so enemy hits send no fire message.
				if (!hit.hitAlly && !hit.hitSelf && !hit.hitOwnBase)
				{
					dispatchOwnHit = false;
					InventoryItem shieldDefinition = null;
					// The item at the hit cell decides the shield flag: HasShield is true only for
					// a non-null item with shieldAmount above zero.
					BadgeEventSource structure = MachineRegistry.Get(targetType, hit.hitTargetMachineId);
					shieldDefinition = ShotKeyFactory.GetItemAtCell(hit.cellHit.Cell, structure);
					bool hasShield = HasShield(shieldDefinition);
					DispatchEnemyHit(hit.hitPoint, hitRotation, hasShield, hit.hitSelf, targetType, node, isEnemy, isOwnerEnemy);
				}
				else if (hit.hitAlly)
				{
					HitInfo hitInfo = new HitInfo(node.weaponIdComponent.weaponId, targetType, node.itemDescriptorComponent.itemDescriptor, node.projectileOwnerComponent.isEnemy, true, false, hit.hitPoint, hitRotation, Vector3.up, false, isEnemy, isOwnerEnemy, false, null, false);
					// A target with no MachineNode in the node database counts as synced; one with
					// a node counts only while it is not destroyed. nodesDB must be set before
					// this runs.
					bool isSynced = true;
					if (GetNodesDb().QueryNode<MachineNode>(hit.hitTargetMachineId, out MachineNode machineNode))
					{
						isSynced = machineNode.machineData.IsNotDestroyed();
					}
					// hitAlly is raised only when the ally checker holds the id as a Player
					// target; ally hits still go on to the own-hit path below.
					if (AllyChecker.ContainsTarget(TargetType.Player, hit.hitTargetMachineId) && isSynced)
					{
						node.hitSomethingComponent.hitAlly.Dispatch(ref hitInfo);
					}
				}
			}
		}
		if (dispatchOwnHit)
		{
			Quaternion hitRotation2 = Quaternion.LookRotation(hit.normal);
			DispatchOwnHit(ref hit, hitRotation2, targetType, node);
			// The sixth argument is true for self, own-base or ally hits. The message carries the
			// timer's elapsed seconds and is executed at once by the fire command.
			fireMessage.SetFireState(node.projectileOwnerComponent.machineId, node.itemDescriptorComponent.itemDescriptor, hit.hitPoint, hit.normal, true, hit.hitSelf || hit.hitOwnBase || hit.hitAlly, ProjectileRandom.ElapsedSeconds(), targetType);
			fireCommand.Inject(fireMessage).Execute();
		}
	}

	private bool HasShield(InventoryItem shieldDefinition)
	{
		if (shieldDefinition != null && shieldDefinition.shieldAmount > 0)
		{
			return true;
		}
		return false;
	}

	private void DispatchEnemyHit(Vector3 hitPoint, Quaternion hitRotation, bool isShield, bool hitSelf, TargetType targetType, ProjectileNode node, bool isEnemy, bool isOwnerEnemy)
	{
		HitInfo hitInfo = new HitInfo(targetType, node.itemDescriptorComponent.itemDescriptor, node.projectileOwnerComponent.isEnemy, true, hitSelf, hitPoint, hitRotation, Vector3.up, isShield, isEnemy, isOwnerEnemy, false, null, true, false);
		IHitSomethingComponent hitSomethingComponent = node.hitSomethingComponent;
		// Player hits raise hitShield or hitEnemy according to the shield flag, team bases and
		// fusion towers raise hitProtonium, and any other target type raises nothing.
		switch (targetType)
		{
		case TargetType.Player:
			if (isShield)
			{
				hitSomethingComponent.hitShield.Dispatch(ref hitInfo);
			}
			else
			{
				hitSomethingComponent.hitEnemy.Dispatch(ref hitInfo);
			}
			break;
		case TargetType.TeamBase:
		case TargetType.FusionTower:
			hitSomethingComponent.hitProtonium.Dispatch(ref hitInfo);
			break;
		}
	}

	private void DispatchOwnHit(ref HitResult hit, Quaternion hitRotation, TargetType targetType, ProjectileNode node)
	{
		HitInfo hitInfo = new HitInfo(targetType, node.itemDescriptorComponent.itemDescriptor, node.projectileOwnerComponent.isEnemy, true, false, hit.hitPoint, hitRotation, Vector3.up, false, false, false, false, null, true, false);
		IHitSomethingComponent hitSomethingComponent = node.hitSomethingComponent;
		// hitSelf fires for players hit as self, ally or own base, and for bases or towers only
		// when they are the own base. Fusion shields and the environment always raise their own
		// event, and other cases raise nothing.
		switch (targetType)
		{
		case TargetType.Player:
			if (hit.hitSelf || hit.hitAlly || hit.hitOwnBase)
			{
				hitSomethingComponent.hitSelf.Dispatch(ref hitInfo);
			}
			break;
		case TargetType.TeamBase:
		case TargetType.FusionTower:
			if (hit.hitOwnBase)
			{
				hitSomethingComponent.hitSelf.Dispatch(ref hitInfo);
			}
			break;
		case TargetType.FusionShield:
			hitSomethingComponent.hitFusionShield.Dispatch(ref hitInfo);
			break;
		case TargetType.Environment:
			hitSomethingComponent.hitEnvironment.Dispatch(ref hitInfo);
			break;
		}
	}

	private IEngineNodeDB GetNodesDb()
	{
		return nodesDb;
	}

	/// <summary>
	/// Write-only entry point for the node database that GetNodesDb returns to ReportHit.
	/// </summary>
	public IEngineNodeDB nodesDB
	{
		set
		{
			nodesDb = value;
		}
	}
}
