/*
 * Runs the tesla ram weapon for each TeslaRamNode. Every physics tick puts each tesla back to its
 * initial local pose and, while it is active, drops unusable target colliders and reports the
 * owner machine when a live target remains. A weapon-fired event or a shot about to be fired leads
 * to a fire that picks the nearest target cube in range, applies damage, sends a hit command by
 * target type, cancels own velocity toward the target and dispatches effects. Target-destroyed and
 * item-descriptor events clear targets. The node database must be set before any of this runs.
 */
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

internal sealed class TeslaRamEngine : SingleNodeEngine<global::Simulation.TeslaRamNode>, IDependencyInjectable, global::Svelto.Context.IWaitForFrameworkDestruction, global::Svelto.ES.IEngine, global::Svelto.ES.IQueryableNodeEngine, global::Svelto.Ticker.IPhysicallyTickable, global::Svelto.Ticker.ITickableBase
{
	private IntObservable2 _targetMachineObservable;

	private global::Simulation.WeaponFiredObservable _weaponFiredObservable;

	/// <summary>
	/// Reused for every raycast; _hitResults has one slot, so only the first hit is kept.
	/// </summary>
	private CubeRaycaster.RaycastArgs _raycastArgs = new CubeRaycaster.RaycastArgs();

	private HitResult[] _hitResults = new HitResult[1];

	[Inject]
	internal HitAccumulator CubeSpawnService
	{
		get
		{
			return _cubeSpawnService;
		}
		private set
		{
			_cubeSpawnService = value;
		}
	}

	[Inject]
	internal MachineRegistry LaserHitService
	{
		get
		{
			return _laserHitService;
		}
		private set
		{
			_laserHitService = value;
		}
	}

	[Inject]
	internal TargetRigidbodyRegistry RigidbodyService
	{
		get
		{
			return _rigidbodyService;
		}
		private set
		{
			_rigidbodyService = value;
		}
	}

	[Inject]
	internal CommandBuilder ServiceLocator
	{
		get
		{
			return _serviceLocator;
		}
		private set
		{
			_serviceLocator = value;
		}
	}

	[Inject]
	internal PlacementRules TargetTypeService
	{
		get
		{
			return _targetTypeService;
		}
		private set
		{
			_targetTypeService = value;
		}
	}

	[Inject]
	internal CubeDamageEvents ShotDelayTicker
	{
		private get
		{
			return _shotDelayTicker;
		}
		set
		{
			_shotDelayTicker = value;
		}
	}

	[Inject]
	internal ItemEventHub ItemDescriptorEvents
	{
		get
		{
			return _itemDescriptorEvents;
		}
		set
		{
			_itemDescriptorEvents = value;
		}
	}

	[Inject]
	internal CrosshairView WeaponSoundService
	{
		get
		{
			return _weaponSoundService;
		}
		set
		{
			_weaponSoundService = value;
		}
	}

	[Inject]
	internal ElapsedTimer ProjectileFactory
	{
		get
		{
			return _projectileFactory;
		}
		private set
		{
			_projectileFactory = value;
		}
	}

	private FiringObserver _firingObserver;

	private FireWeaponAtPlayerCommand _fireAtPlayerCommand;

	private TeamBaseHitEngine _teamBaseHitCommand;

	private FireWeaponAtTowerCommand _fireAtTowerCommand;

	private HitAccumulator _cubeSpawnService;

	private MachineRegistry _laserHitService;

	private TargetRigidbodyRegistry _rigidbodyService;

	private CommandBuilder _serviceLocator;

	private PlacementRules _targetTypeService;

	private CubeDamageEvents _shotDelayTicker;

	private ItemEventHub _itemDescriptorEvents;

	private CrosshairView _weaponSoundService;

	private ElapsedTimer _projectileFactory;

	/// <summary>
	/// One snapshot instance is refilled on every hit that damages blocks and handed to the hit
	/// commands.
	/// </summary>
	private PlacedItemSnapshot _placedItemSnapshot = new PlacedItemSnapshot();

	private Svelto.ES.IEngineNodeDB _nodesDB;

	public Svelto.ES.IEngineNodeDB nodesDB
	{
		set
		{
			_nodesDB = value;
		}
	}

	/// <summary>
	/// OnWeaponFired is registered at construction; OnFrameworkDestroyed removes it along with the
	/// listeners added after injection.
	/// </summary>
	public TeslaRamEngine(WeaponFiredObservable weaponFiredObservable, IntObservable2 targetMachineObservable, FiringObserver firingObserver)
		: base()
	{
		_targetMachineObservable = targetMachineObservable;
		_weaponFiredObservable = weaponFiredObservable;
		_firingObserver = firingObserver;
		_firingObserver.AddAction(OnWeaponFired);
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		// The commands are built once here and reused for every hit, so injection must finish
		// before any damage is sent.
		_fireAtPlayerCommand = ServiceLocator.Build<FireWeaponAtPlayerCommand>();
		_teamBaseHitCommand = ServiceLocator.Build<TeamBaseHitEngine>();
		_fireAtTowerCommand = ServiceLocator.Build<FireWeaponAtTowerCommand>();
		ShotDelayTicker.AddTargetDestroyedListener(OnTargetDestroyed);
		ItemDescriptorEvents.AddItemHandler(OnItemDescriptorChanged);
		ItemDescriptorEvents.AddItemChangeHandler(OnItemDescriptorChanged);
	}

	void global::Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		ShotDelayTicker.RemoveTargetDestroyedListener(OnTargetDestroyed);
		ItemDescriptorEvents.RemoveItemHandler(OnItemDescriptorChanged);
		ItemDescriptorEvents.RemoveItemChangeHandler(OnItemDescriptorChanged);
		_firingObserver.RemoveAction(OnWeaponFired);
	}

	void global::Svelto.Ticker.IPhysicallyTickable.PhysicsTick(float deltaTime)
	{
		ITeslaTargetComponent teslaTargetComponent;
		global::Simulation.TeslaRamNode teslaRamNode;
		int Count;
		Transform transform;
		IInitialTeslaPositionComponent initialTeslaPositionComponent;
		FasterReadOnlyListCast<INode, global::Simulation.TeslaRamNode> fasterReadOnlyListCast = GetNodesDB().QueryNodes<global::Simulation.TeslaRamNode>();
		for (Count = 0; Count < fasterReadOnlyListCast.Count; Count++)
		{
			teslaRamNode = fasterReadOnlyListCast[Count];
			transform = teslaRamNode.transformComponent.T;
			initialTeslaPositionComponent = teslaRamNode.teslaPosComponent;
			// The tesla is reset to its initial local pose on every tick, whether or not it is
			// active.
			transform.localPosition = initialTeslaPositionComponent.initialPosition;
			transform.localRotation = initialTeslaPositionComponent.initialRotation;
			if (teslaRamNode.weaponActiveComponent.active)
			{
				teslaTargetComponent = teslaRamNode.teslaTargetComponent;
				// Pruning may clear hasTarget, so it runs before the check below.
				RemoveInvalidTargets(teslaTargetComponent);
				if (teslaTargetComponent.hasTarget)
				{
					// A live target reports the owner's machine id; a target that is no longer
					// live is cleared along with its colliders, so neither firing path picks it
					// up.
					if (TargetTypeService.IsLiveTarget(teslaTargetComponent.targetType, teslaTargetComponent.playerId))
					{
						int outputData = teslaRamNode.weaponOwnerComponent.machineId;
						_targetMachineObservable.Dispatch(ref outputData);
					}
					else
					{
						teslaTargetComponent.hasTarget = false;
						teslaTargetComponent.targetColliders.Clear();
					}
				}
			}
		}
	}

	/// <summary>
	/// Must be called before ticks or events arrive, because until then GetNodesDB returns null and
	/// the queries fail.
	/// </summary>
	public void SetNodesDB(IEngineNodeDB nodesDatabase)
	{
		nodesDB = nodesDatabase;
	}

	protected override void Add(global::Simulation.TeslaRamNode node)
	{
		// Each added node subscribes to its own shot event and adds a target-destroyed listener;
		// Remove undoes both.
		node.shootingComponent.shotIsGoingToBeFired.subscribers += OnShotGoingToBeFired;
		ShotDelayTicker.AddTargetDestroyedListener(OnTargetDestroyed);
	}

	protected override void Remove(global::Simulation.TeslaRamNode node)
	{
		node.shootingComponent.shotIsGoingToBeFired.subscribers -= OnShotGoingToBeFired;
		ShotDelayTicker.RemoveTargetDestroyedListener(OnTargetDestroyed);
	}

	private void RemoveInvalidTargets(ITeslaTargetComponent targetComponent)
	{
		// Colliders on layer LayerIndex18 or inactive in the hierarchy are dropped, and i is
		// stepped back so slot i is checked again after a removal.
		for (int i = 0; i < targetComponent.targetColliders.Count; i++)
		{
			GameObject gameObject = targetComponent.targetColliders[i].gameObject;
			if (gameObject.layer == LayerMasks.LayerIndex18 || !gameObject.activeInHierarchy)
			{
				targetComponent.targetColliders.UnorderredRemoveAt(i);
				i--;
			}
			// hasTarget is cleared only inside the loop, so an empty list on entry leaves it
			// unchanged.
			if (targetComponent.targetColliders.Count <= 0)
			{
				targetComponent.hasTarget = false;
			}
		}
	}

	private void OnWeaponFired(ref FiringInfo firingInfo)
	{
		global::Simulation.TeslaRamNode teslaRamNode;
		// This path needs only a collider in the list; it checks neither hasTarget nor the active
		// flag, while TryFire still checks liveness.
		if (GetNodesDB().QueryNode<global::Simulation.TeslaRamNode>(firingInfo.weaponId, out teslaRamNode) && teslaRamNode.teslaTargetComponent.targetColliders.Count > 0)
		{
			TryFire(teslaRamNode);
		}
	}

	private void OnShotGoingToBeFired(IShootingComponent shootingComponent, int weaponId)
	{
		FireFirstReadyTesla(weaponId);
	}

	private void FireFirstReadyTesla(int weaponId)
	{
		FasterReadOnlyListCast<INode, global::Simulation.TeslaRamNode> fasterReadOnlyListCast = GetNodesDB().QueryNodes<global::Simulation.TeslaRamNode>();
		// Fires at most one tesla per call: the first in query order that is owned by the local
		// player, active and holding a target.
		for (int i = 0; i < fasterReadOnlyListCast.Count; i++)
		{
			global::Simulation.TeslaRamNode teslaRamNode = fasterReadOnlyListCast[i];
			if (teslaRamNode.weaponOwnerComponent.weaponOwnedByMe && teslaRamNode.weaponActiveComponent.active && teslaRamNode.teslaTargetComponent.hasTarget)
			{
				TryFire(teslaRamNode);
				break;
			}
		}
	}

	private void TryFire(global::Simulation.TeslaRamNode node)
	{
		ITeslaTargetComponent teslaTargetComponent = node.teslaTargetComponent;
		// Liveness is checked again at fire time; a target that is no longer live is dropped
		// instead of fired on.
		if (TargetTypeService.IsLiveTarget(teslaTargetComponent.targetType, teslaTargetComponent.playerId))
		{
			Fire(node, teslaTargetComponent);
		}
		else
		{
			teslaTargetComponent.hasTarget = false;
			teslaTargetComponent.targetColliders.Clear();
		}
	}

	private void CancelOwnVelocityTowardsTarget(global::Simulation.TeslaRamNode node)
	{
		FasterList<Collider> targetColliders = node.teslaTargetComponent.targetColliders;
		for (int i = 0; i < node.teslaTargetComponent.targetColliders.Count; i++)
		{
			Collider collider = targetColliders[i];
			// Only the first collider with that name is used; the loop breaks after it.
			if (((Object)collider).name.Equals(StringResolver.ResolveString(1518503372)))
			{
				// normalized points from the target collider to the tesla, and subtracting the
				// velocity's component along it stops motion on that line. Example: velocity
				// (0,0,10) and direction (0,0,-1) give dot -10, so a change of (0,0,-10) is
				// applied and that velocity becomes zero.
				Vector3 normalized = (node.transformComponent.T.position - collider.transform.position).normalized;
				// The owner's own rigidbody is looked up as a Player target by the owner's machine
				// id.
				Rigidbody first = RigidbodyService.GetRigidbody(TargetType.Player, node.weaponOwnerComponent.machineId);
				float num = Vector3.Dot(first.velocity, normalized);
				first.AddForce(normalized * (0f - num), ForceMode.VelocityChange);
				break;
			}
		}
	}

	private void Fire(global::Simulation.TeslaRamNode node, ITeslaTargetComponent target)
	{
		Vector3 tesPosition = node.transformComponent.T.position;
		IWeaponOwnerComponent tWeaponOwner = node.weaponOwnerComponent;
		BadgeEventSource gorHitBlocks = LaserHitService.Get(target.targetType, target.machineId);
		Rigidbody rigidbodyTarget = RigidbodyService.GetRigidbody(target.targetType, target.machineId);
		InventoryItem soHitInfo = FindClosestCube(tesPosition, rigidbodyTarget, gorHitBlocks, target.targetType);
		// No cube within range means nothing is damaged and no effects are sent.
		if (soHitInfo == null)
		{
			return;
		}
		ApplyDamage(node, target.machineId, soHitInfo, target.hitPoint, gorHitBlocks, rigidbodyTarget, target.targetType);
		CancelOwnVelocityTowardsTarget(node);
		// hitOwnPlayer is true when the target's player id equals the weapon owner's id.
		DispatchHitEffects(node, tesPosition, Quaternion.identity, target.targetType, target.playerId == tWeaponOwner.ownerId, tWeaponOwner.weaponOwnedByMe, rigidbodyTarget);
		// Camera shake, the fire cost dispatch and the hit marker happen only for the local
		// player's weapon.
		if (tWeaponOwner.weaponOwnedByMe)
		{
			ShakeCamera(node.cameraShakeComponent);
			float outputData = node.weaponFireCostComponent.weaponFireCost;
			_weaponFiredObservable.Dispatch(ref outputData);
			WeaponSoundService.TriggerHitMarker(false, true);
		}
	}

	private void ApplyDamage(global::Simulation.TeslaRamNode node, int targetMachineId, InventoryItem hitCube, Vector3 hitPoint, BadgeEventSource targetCubes, Rigidbody targetBody, TargetType targetType)
	{
		IProjectileDamageStatsComponent damageStatsComponent = node.damageStatsComponent;
		ICubePositionComponent cubePositionComponent = node.cubePositionComponent;
		// adym yields a per-cube number for this hit and adyp turns it into damaged block data;
		// only a non-empty result builds and sends a snapshot.
		System.Collections.Generic.Dictionary<InventoryItem, int> dictionary = CubeSpawnService.adym(hitCube, damageStatsComponent.damage, damageStatsComponent, targetCubes, targetBody, targetType);
		System.Collections.Generic.List<RayHitInfo> damagedBlocksData = new System.Collections.Generic.List<RayHitInfo>();
		CubeSpawnService.adyp(targetMachineId, dictionary, ref damagedBlocksData, targetType, targetCubes);
		if (damagedBlocksData.Count > 0)
		{
			_placedItemSnapshot.SetPlacement(cubePositionComponent.position, hitPoint, Vector3.zero, Vector3.zero, node.weaponOwnerComponent.machineId, node.itemDescriptorComponent.itemDescriptor, damagedBlocksData, ProjectileFactory.ElapsedSeconds());
			SendHitCommand(targetType, _placedItemSnapshot);
		}
	}

	private void SendHitCommand(TargetType targetType, PlacedItemSnapshot snapshot)
	{
		// Player, TeamBase and FusionTower each have their own command; any other target type
		// sends nothing.
		if (targetType == TargetType.Player)
		{
			_fireAtPlayerCommand.Inject(snapshot).Execute();
		}
		else if (targetType == TargetType.TeamBase)
		{
			_teamBaseHitCommand.Inject(snapshot).Execute();
		}
		else if (targetType == TargetType.FusionTower)
		{
			_fireAtTowerCommand.Inject(snapshot).Execute();
		}
	}

	private InventoryItem FindClosestCube(Vector3 tesPosition, Rigidbody targetBody, BadgeEventSource gorHitBlocks, TargetType targetType)
	{
		InventoryItem result = null;
		float num = float.MaxValue;
		System.Collections.Generic.HashSet<InventoryItem> hashSet = gorHitBlocks.GetActivePlayers();
		System.Collections.Generic.HashSet<InventoryItem>.Enumerator enumerator = hashSet.GetEnumerator();
		while (enumerator.MoveNext())
		{
			InventoryItem current = enumerator.Current;
			// Each cube's grid cell becomes a world point by rotating its local centre with the
			// body and adding the body's position.
			Vector3 v = AimMath.GetCellCenter(current.cubeGridPos, targetType);
			v = targetBody.rotation * v;
			v += targetBody.position;
			float sqrMagnitude = (v - tesPosition).sqrMagnitude;
			// Only cubes within squared distance 100, 10 units, are accepted. The early return
			// fires only when a cube beats an earlier candidate and is under squared distance 4, 2
			// units. Example: squared distances 150, 50, 3 in that order skip 150, take 50, then
			// return the 3 at once.
			if (result == null && sqrMagnitude < 100f)
			{
				result = current;
				num = sqrMagnitude;
			}
			else if (result != null && sqrMagnitude < num && sqrMagnitude < 100f)
			{
				result = current;
				num = sqrMagnitude;
				if (sqrMagnitude < 4f)
				{
					return result;
				}
			}
		}
		return result;
	}

	private InventoryItem FindClosestCube(Vector3 harpFireOrigin, Vector3 direction, Rigidbody rigidbody, BadgeEventSource existingCubes, Vector3 pos, TargetType targetType)
	{
		// Casts at most 10 units; the first hit cell is mapped back to its item, and no hit
		// returns null.
		_raycastArgs.Initialize(direction, rigidbody, harpFireOrigin, pos, 10f, existingCubes, targetType, default(System.Nullable<Byte3>));
		if (CubeRaycaster.CastCubeRay(_raycastArgs, _hitResults) > 0)
		{
			return ShotKeyFactory.GetItemAtCell(_hitResults[0].cellHit.Cell, existingCubes);
		}
		return null;
	}

	private void DispatchHitEffects(global::Simulation.TeslaRamNode node, Vector3 position, Quaternion rotation, TargetType targetType, bool hitOwnPlayer, bool ownedByMe, Rigidbody targetBody)
	{
		// (bool)targetBody uses Unity's object truth test, true only for a rigidbody that exists
		// and isn't destroyed.
		HitInfo outputData = new HitInfo(targetType, node.itemDescriptorComponent.itemDescriptor, node.weaponOwnerComponent.isEnemy, true, false, position, rotation, Vector3.up, false, hitOwnPlayer, ownedByMe, (bool)targetBody, null, true, false);
		// Team bases and fusion towers get hitProtonium in addition to hitEnemy.
		if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
		{
			node.hitSomethingComponent.hitProtonium.Dispatch(ref outputData);
		}
		node.hitSomethingComponent.hitEnemy.Dispatch(ref outputData);
	}

	private void OnTargetDestroyed(int playerId, int otherId)
	{
		ReadOnlyDictionary<int, INode> readOnlyDictionary = GetNodesDB().QueryIndexableNodes<global::Simulation.TeslaRamNode>();
		System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<int, INode>> enumerator = readOnlyDictionary.GetEnumerator();
		while (enumerator.MoveNext())
		{
			global::Simulation.TeslaRamNode teslaRamNode = enumerator.Current.Value as global::Simulation.TeslaRamNode;
			ITeslaTargetComponent teslaTargetComponent = teslaRamNode.teslaTargetComponent;
			// Every node whose target belongs to the destroyed player loses its target and its
			// colliders.
			if (teslaTargetComponent.hasTarget && teslaTargetComponent.playerId == playerId)
			{
				teslaTargetComponent.hasTarget = false;
				if (teslaTargetComponent.targetColliders.Count > 0)
				{
					teslaTargetComponent.targetColliders.Clear();
				}
			}
		}
	}

	private void OnItemDescriptorChanged(int machineId, ItemDescriptor itemDescriptor)
	{
		global::Simulation.TeslaRamNode teslaRamNode;
		ITeslaTargetComponent teslaTargetComponent;
		System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<int, INode>> enumerator = GetNodesDB().QueryIndexableNodes<global::Simulation.TeslaRamNode>().GetEnumerator();
		while (enumerator.MoveNext())
		{
			teslaRamNode = enumerator.Current.Value as global::Simulation.TeslaRamNode;
			// Only teslas on the given machine are affected; one whose descriptor matches is
			// enabled, and any other is disabled and loses its target.
			if (teslaRamNode.weaponOwnerComponent.machineId != machineId)
			{
				continue;
			}
			ITeslaEffectComponent effectComponent = teslaRamNode.effectComponent;
			int outputData = teslaRamNode.ID;
			if (itemDescriptor.Equals(teslaRamNode.itemDescriptorComponent.itemDescriptor))
			{
				effectComponent.teslaEnabled.Dispatch(ref outputData);
				continue;
			}
			effectComponent.teslaDisabled.Dispatch(ref outputData);
			teslaTargetComponent = teslaRamNode.teslaTargetComponent;
			teslaTargetComponent.hasTarget = false;
			if (teslaTargetComponent.targetColliders.Count > 0)
			{
				teslaTargetComponent.targetColliders.Clear();
			}
		}
	}

	private void ShakeCamera(ICameraShakeComponent cameraShakeComponent)
	{
		CameraShake cameraShake = cameraShakeComponent.cameraShake;
		// The UnityEngine.Object cast makes a destroyed component count as null.
		if ((Object)cameraShake != (Object)null)
		{
			// Duration is clamped to 0 to 10.1 and magnitude to 0 to 15; a magnitude of 20 is sent
			// as 15.
			float num = Mathf.Clamp(cameraShakeComponent.cameraShakeDuration, 0f, 10.1f);
			float num2 = Mathf.Clamp(cameraShakeComponent.cameraShakeMagnitude, 0f, 15f);
			cameraShake.StartShake(num, num2);
		}
	}

	private IEngineNodeDB GetNodesDB()
	{
		return _nodesDB;
	}
}
