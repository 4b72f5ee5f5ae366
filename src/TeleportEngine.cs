/*
 * Runs a short-range teleport for the local player's machine and plays matching start, trail and
 * end effects for any machine. Framework initialization allocates five task routines, subscribes
 * to scene, damage, build, cube and spawn events, and requests the module stats. Node Add and
 * Remove register teleport modules with their effect objects, the camera controller and visibility
 * subscriptions. When a local module activates, TeleportTasksStart casts from the screen centre to
 * pick a destination, backs it out of obstacles and under the ceiling, then moves the rigidbody
 * there while the camera cloak, vignette and aberration coroutines run. The shared _teleporting
 * flag gates a second activation and the abort path in DestroyMachine.
 */
using Simulation;
using Simulation.Hardware.Movement.Rotors;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xft;

sealed class TeleportEngine : INodeEngine<INode>, INodesEngine, IQueryableNodeEngine, IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
	#region Svelto

	/// <summary>
	/// Each coroutine kind gets its own routine, so the teleport, cloak fade, vignette, aberration
	/// and trail fade can run side by side. The coroutines read _weaponModuleStats, so the stats
	/// request started here must be answered before a teleport is useful.
	/// </summary>
	public void OnFrameworkInitialized()
	{
		_teleportTask = TaskRunner.Instance.AllocateNewTask();
		_cloakTask = TaskRunner.Instance.AllocateNewTask();
		_vignetteTask = TaskRunner.Instance.AllocateNewTask();
		_aberrationTask = TaskRunner.Instance.AllocateNewTask();
		_trailFadeTask = TaskRunner.Instance.AllocateNewTask();
		_camera = Camera.main;

		SceneHooks.AddMachineRegisteredListener(OnMachineRegistered);
		TaskHooks.AddItemsDestroyedListener(OnItemsDestroyed);
		TaskHooks.AddMachineDestroyedListener(PlayerMachineDestroyed);
		MachineHooks.AddMachineBuiltHandler(OnMachineBuilt);
		PlayerHooks.AddCubeChangedListener(OnCubeChanged);
		Observers.AddAction(OnMachineDestroyed);
		ItemHooks.AddAction(OnMachineSpawned);

		FillStdWeaponStatsCache();
	}

	/// <summary>
	/// Removes the same seven handlers that OnFrameworkInitialized added.
	/// </summary>
	public void OnFrameworkDestroyed()
	{
		SceneHooks.RemoveMachineRegisteredListener(OnMachineRegistered);
		TaskHooks.RemoveItemsDestroyedListener(OnItemsDestroyed);
		TaskHooks.RemoveMachineDestroyedListener(PlayerMachineDestroyed);
		MachineHooks.RemoveMachineBuiltHandler(OnMachineBuilt);
		PlayerHooks.RemoveCubeChangedListener(OnCubeChanged);
		Observers.RemoveAction(OnMachineDestroyed);
		ItemHooks.RemoveAction(OnMachineSpawned);
	}

	/// <summary>
	/// Only these three node types are routed into Add and Remove.
	/// </summary>
	public Type[] AcceptedNodes()
	{
		return new Type[] { typeof(WeaponOwnerNode2), typeof(OwnerNode), typeof(MachineNode) };
	}

	/// <summary>
	/// Local teleport modules get the activation listener. Remote ones are grouped by owner id and
	/// only supply effects. Dictionary.Add throws if a machine id is already present, so each
	/// machine can register only one teleport effect.
	/// </summary>
	public void Add(INode node)
	{
		if (node is WeaponOwnerNode2)
		{
			var weaponNode = node as WeaponOwnerNode2;
			TeleportModuleItem module = weaponNode.ownership;
			IWeaponOwnerComponent weaponOwner = weaponNode.weaponOwner;

			if (weaponNode.weaponOwner.weaponOwnedByMe)
			{
				// Modules of any other category are ignored.
				if (module.GetCategory() == ItemCategory.TeleportModule)
				{
					int machineId = weaponOwner.machineId;
					_teleportModules.Add(module);
					module.AddActivationListener(OnTeleportActivated);
					TeleportEffect teleportEffect = module.GetAllyEffect().GetComponent<TeleportEffect>();
					_teleportEffectsDictionary.Add(machineId, teleportEffect);
				}
			}
			else if (module.GetCategory() == ItemCategory.TeleportModule)
			{
				int ownerId = weaponOwner.ownerId;
				int machineId = weaponOwner.machineId;
				if (!_remoteTeleportModules.ContainsKey(ownerId))
				{
					_remoteTeleportModules.Add(ownerId, new List<TeleportModuleItem>());
				}
				_remoteTeleportModules[ownerId].Add(module);

				TeleportEffect teleportEffect;
				// Remote machines on the local team use the ally effect object and the rest use
				// the enemy one.
				if (PlayerQuery.IsOnMyTeam(TargetType.Player, ownerId))
					teleportEffect = module.GetAllyEffect().GetComponent<TeleportEffect>();
				else
					teleportEffect = module.GetEnemyEffect().GetComponent<TeleportEffect>();
				_teleportEffectsDictionary.Add(machineId, teleportEffect);
			}
		}
		else if (node is OwnerNode)
		{
			// The camera controller is needed for the cloak field and for turning camera control
			// off and on during a teleport.
			_cameraController = (node as OwnerNode).Owner;
		}
		else if (node is MachineNode)
		{
			var machineNode = node as MachineNode;
			// Both events write _rendererStatus, which EnableDefaultRendering and the teleport
			// coroutine read when they restore renderers.
			machineNode.machineData.VisibilityChanged().subscribers += OnPlayerMachineStatusChanged;
			machineNode.machineData.StateChanged().subscribers += OnEnemyMachineStatusChanged;
		}
	}

	/// <summary>
	/// Mirrors Add without checking ownership. List.Remove and Dictionary.Remove ignore entries
	/// that are not present, so clearing both the local and remote collections is harmless.
	/// </summary>
	public void Remove(INode node)
	{
		if (node is WeaponOwnerNode2)
		{
			var weaponNode = node as WeaponOwnerNode2;
			TeleportModuleItem module = weaponNode.ownership;
			if (module.GetCategory() == ItemCategory.TeleportModule)
			{
				_teleportModules.Remove(module);
				module.RemoveActivationListener(OnTeleportActivated);
				_teleportEffectsDictionary.Remove(weaponNode.weaponOwner.machineId);
				List<TeleportModuleItem> remoteModules;
				if (_remoteTeleportModules.TryGetValue(weaponNode.weaponOwner.ownerId, out remoteModules))
					remoteModules.Remove(module);
			}
		}
		else if (node is OwnerNode)
		{
			_cameraController = null;
		}
		else if (node is MachineNode)
		{
			var machineNode = node as MachineNode;
			machineNode.machineData.VisibilityChanged().subscribers -= OnPlayerMachineStatusChanged;
			machineNode.machineData.StateChanged().subscribers -= OnEnemyMachineStatusChanged;
		}
	}

	public IEngineNodeDB GetNodesDB()
	{
		return _nodesDB;
	}

	/// <summary>
	/// Set from outside. TeleportTasksStart reads it through GetNodesDB to look up
	/// MachineRotorNode.
	/// </summary>
	public IEngineNodeDB nodesDB
	{
		set { _nodesDB = value; }
	}

	#endregion

	#region Injected Dependencies

	/// <summary>
	/// These properties are filled by the IoC container through the Inject attribute and are only
	/// readable inside this class.
	/// </summary>
	[Inject]
	internal ITargetRegistry PlayerQuery { private get; set; }

	[Inject]
	internal ParentChildIndex EntityIds { private get; set; }

	[Inject]
	internal TargetRigidbodyRegistry Rigidbodies { private get; set; }

	[Inject]
	internal MachineSpawner3 MachineRenderers { private get; set; }

	[Inject]
	internal NetworkEventSender Broadcaster { private get; set; }

	[Inject]
	internal SceneEvents SceneHooks { private get; set; }

	[Inject]
	internal CubeDamageEvents TaskHooks { private get; set; }

	[Inject]
	internal CooldownEventHub Modules { private get; set; }

	[Inject]
	internal MachineSpawner MachineHooks { private get; set; }

	[Inject]
	internal CloakEffects Cloaking { private get; set; }

	[Inject]
	internal MovementLock Movement { private get; set; }

	[Inject]
	internal CubeEventsRegistry PlayerHooks { private get; set; }

	[Inject]
	internal CeilingInfo Ceiling { private get; set; }

	[Inject]
	internal IServiceRequestFactory ServiceRequests { private get; set; }

	[Inject]
	internal TargetDestroyedObservable Observers { private get; set; }

	[Inject]
	internal IntObserver ItemHooks { private get; set; }

	#endregion

	#region Weapon Activation

	/// <summary>
	/// The player and enemy handlers do the same thing: they record the latest visibility per
	/// machine id.
	/// </summary>
	void OnPlayerMachineStatusChanged(MachineState status, int machineId)
	{
		_rendererStatus[machineId] = status.IsVisible();
	}

	void OnEnemyMachineStatusChanged(MachineState status, int machineId)
	{
		_rendererStatus[machineId] = status.IsVisible();
	}

	/// <summary>
	/// The observer passes a machine id, which is mapped to its entity id so the key matches the
	/// one used by the restore code. A spawned machine counts as visible.
	/// </summary>
	void OnMachineSpawned(ref int machineId)
	{
		var machineEntityId = EntityIds.GetValue(TargetType.Player, machineId);
		_rendererStatus[machineEntityId] = true;
	}

	/// <summary>
	/// A destroyed machine counts as not visible, so its particle and trail renderers stay off when
	/// rendering is restored.
	/// </summary>
	void OnMachineDestroyed(ref int machineId)
	{
		var machineEntityId = EntityIds.GetValue(TargetType.Player, machineId);
		_rendererStatus[machineEntityId] = false;
	}

	/// <summary>
	/// Requests the stats of every weapon and keeps only the entry for the medium teleport module.
	/// If that key is absent, the dictionary indexer throws inside the success callback. On failure
	/// the exception, or a resolved message, is logged and the service error window is shown.
	/// </summary>
	void FillStdWeaponStatsCache()
	{
		var request = ServiceRequests.Create<WeaponStatsRequest>();
		var answer = new ServiceAnswer<IDictionary<int, WeaponStatsData>>(
			dictionary => { _weaponModuleStats = dictionary[ItemDescriptorKey.GenerateKey(ItemCategory.TeleportModule, ItemSize.Medium)]; },
			behaviour =>
			{
				if (behaviour.exceptionThrown != null)
					Debug.LogException(behaviour.exceptionThrown);
				else
					Debug.LogException(new Exception(StringResolver.ResolveString(1518508796)));
				ErrorWindow.ShowServiceErrorWindow(behaviour);
			});
		request.SetAnswer(answer);
		request.Execute();
	}

	/// <summary>
	/// Keeps the hover blade manager of the last built machine that has a CubeHoverBlade. Machines
	/// without one leave the previous value in place. The teleport uses it for the hover height
	/// offset and for vertical damping after arrival.
	/// </summary>
	void OnMachineBuilt(GameObject machine, MachineInfo machineInfo, bool spawningInProcess)
	{
		var rootCubeHoverBlade = machine.GetComponentInChildren<CubeHoverBlade>();
		if (rootCubeHoverBlade != null)
			_hoverBladeManager = rootCubeHoverBlade.manager;
	}

	/// <summary>
	/// A cube change on any machine other than the local one is ignored.
	/// </summary>
	void OnCubeChanged(CubeChangedData data)
	{
		int machineId = data.machineId;
		if (PlayerQuery.IsMyMachine(TargetType.Player, machineId))
		{
			DestroyMachine(machineId);
		}
	}

	void PlayerMachineDestroyed()
	{
		DestroyMachine(PlayerQuery.GetMyMachineId());
	}

	/// <summary>
	/// Item losses that leave the machine alive do not end a teleport.
	/// </summary>
	void OnItemsDestroyed(int machineId, FasterList<InventoryItem> items, bool machineDestroyed)
	{
		if (machineDestroyed)
		{
			DestroyMachine(machineId);
		}
	}

	/// <summary>
	/// Aborts a running local teleport. It returns unless _teleporting is set and the id is the
	/// local machine's. It then restores the same state the coroutine would restore at its end:
	/// rendering, collisions, constraints, inertia tensor, movement lock and camera control.
	/// </summary>
	void DestroyMachine(int machineId)
	{
		if (!_teleporting || !PlayerQuery.IsMyMachine(TargetType.Player, machineId))
			return;

		var entityId = EntityIds.GetValue(TargetType.Player, machineId);

		if (_teleportEffectsDictionary.ContainsKey(entityId))
		{
			var rigidbody = Rigidbodies.GetRigidbody(TargetType.Player, entityId);
			// The teleport coroutine is stopped before anything is restored, so it cannot move the
			// body again on a later frame or overwrite the restored state.
			_teleportTask.Stop();

			EnableDefaultRendering(_teleportEffectsDictionary[entityId], entityId, rigidbody);
			// The trail fade waits _remoteTrailLifeTime, the cache that PlayTeleportEffects fills,
			// before clearing the trails.
			_trailFadeTask.Start(StartFollowingEnd(_teleportEffectsDictionary[entityId], entityId, rigidbody), true);
			SendActivateTeleportEvent(false, PlayerQuery.GetMyMachineId(), 0);
			rigidbody.detectCollisions = true;
			rigidbody.constraints = RigidbodyConstraints.None;
			rigidbody.inertiaTensor = _savedInertiaTensor;
			Movement.SetLocked(false);
			_cameraController.SetCameraControlEnabled(true);
			_cameraController.ActivateCloakField(false);
			_teleporting = false;
			_castJump = false;
		}
	}

	/// <summary>
	/// Caches each machine's renderers and XWeaponTrail components by entity id. Hiding and
	/// restoring then act on the same sets. Registering the same entity id twice makes
	/// Dictionary.Add throw.
	/// </summary>
	void OnMachineRegistered(string playerName, int machineId)
	{
		int machineEntityId = EntityIds.GetValue(TargetType.Player, machineId);
		var rigidbody = Rigidbodies.GetRigidbody(TargetType.Player, machineEntityId);
		MachineContext machine = MachineRenderers.GetMachine(machineEntityId);

		_defaultRenderers.Add(machineEntityId, machine.renderers);

		XWeaponTrail[] xWeaponTrails = rigidbody.gameObject.GetComponentsInChildren<XWeaponTrail>();
		_defaultTrails.Add(machineEntityId, new FasterList<XWeaponTrail>(xWeaponTrails));
	}

	/// <summary>
	/// Replays the teleport visuals for a machine given by machine id. With active set, it hides
	/// the machine and starts the effect. Otherwise it restores rendering and plays the end effect.
	/// Both branches index _teleportEffectsDictionary, _defaultRenderers and _defaultTrails
	/// directly, so the machine must already be registered there.
	/// </summary>
	public void PlayTeleportEffects(bool active, int machineId, int ownerId)
	{
		TeleportEffect teleportEffect;
		int machineEntityId = EntityIds.GetValue(TargetType.Player, machineId);
		Rigidbody rigidbody = Rigidbodies.GetRigidbody(TargetType.Player, machineEntityId);

		if (active)
		{
			FasterList<Renderer> renderers = _defaultRenderers[machineEntityId];
			for (int i = 0; i < renderers.Count; i++)
			{
				renderers[i].enabled = false;
			}

			FasterList<XWeaponTrail> trails = _defaultTrails[machineEntityId];
			for (int i = 0; i < trails.Count; i++)
			{
				trails[i].enabled = false;
			}

			teleportEffect = _teleportEffectsDictionary[machineEntityId];
			// For machines on the local team, the start effect's audio event name is replaced with
			// a resolved string.
			if (PlayerQuery.IsOnMyTeam(TargetType.Player, machineId))
			{
				teleportEffect.startEffect.GetComponent<Fabric.EventTrigger>()._eventName = StringResolver.ResolveString(1518502944);
			}

			teleportEffect.startEffect.SetActive(true);
			teleportEffect.startEffect.GetComponent<ParticleSystem>().Play();
			// Unparenting leaves the start burst at the departure point while the machine moves
			// on.
			teleportEffect.startEffect.transform.parent = null;
			teleportEffect.startEffect.transform.position = rigidbody.worldCenterOfMass;

			// The trail effect is parented to the body at its local centre of mass so it follows
			// the move.
			teleportEffect.trailEffect.transform.parent = rigidbody.transform;
			teleportEffect.trailEffect.transform.localPosition = rigidbody.centerOfMass;
			teleportEffect.trailEffect.SetActive(true);
			teleportEffect.trailEffectParticleRenderer.enabled = true;
			teleportEffect.trailEffectParticleSystem.Play();

			TrailRenderer[] effectTrails = teleportEffect.trailRenderers;
			for (int i = 0; i < effectTrails.Length; i++)
			{
				effectTrails[i].enabled = true;
				// The first trail renderer ever seen caches its prefab time. Later calls write
				// that value back, because StartFollowingEnd sets time to -1 to clear the trails.
				// For example, a trail time of 0.5 is cached on the first call. It is forced to -1
				// after the fade and reset to 0.5 on the next call.
				if (_remoteTrailLifeTime == 0.0f)
				{
					_remoteTrailLifeTime = effectTrails[i].time;
				}
				else
				{
					effectTrails[i].time = _remoteTrailLifeTime;
				}
			}
		}
		else
		{
			teleportEffect = _teleportEffectsDictionary[machineEntityId];
			if (PlayerQuery.IsOnMyTeam(TargetType.Player, machineId))
			{
				teleportEffect.endEffect.GetComponent<Fabric.EventTrigger>()._eventName = StringResolver.ResolveString(1518502912);
			}

			EnableDefaultRendering(_teleportEffectsDictionary[machineEntityId], machineEntityId, rigidbody);
			_trailFadeTask.Start(StartFollowingEnd(teleportEffect, machineEntityId, rigidbody), true);
		}
	}

	/// <summary>
	/// While a teleport is running, a new activation only cancels the teleport module cooldown for
	/// this owner. Otherwise the coroutine is started for the local machine's entity id.
	/// </summary>
	void OnTeleportActivated(ItemCategory category, int ownerId)
	{
		if (!_teleporting)
		{
			int machineEntityId = EntityIds.GetValue(TargetType.Player, PlayerQuery.GetMyMachineId());
			MachineContext machineContext = MachineRenderers.GetMachine(machineEntityId);
			Rigidbody rigidbody = Rigidbodies.GetRigidbody(TargetType.Player, machineEntityId);
			_teleportTask.Start(TeleportTasksStart(ownerId, _camera, rigidbody, machineContext, machineEntityId), true);
		}
		else
		{
			Modules.CancelCooldown(ItemCategory.TeleportModule, ownerId);
		}
	}

	/// <summary>
	/// One message instance is reused, and SetData overwrites it before every send.
	/// </summary>
	void SendActivateTeleportEvent(bool active, int machineId, int ownerId)
	{
		_teleportMessage.SetData(active, machineId, ownerId);
		Broadcaster.SendEvent(NetworkEvents.NetworkEvent.BroadcastActivateTeleportEffect, _teleportMessage);
	}

	/// <summary>
	/// Turns the cached renderers back on, treating a machine with no recorded status as visible.
	/// When the machine is recorded as not visible, particle and trail renderers stay off. The
	/// trail effect is then detached and stopped, and the end effect is placed at the body's world
	/// centre of mass.
	/// </summary>
	void EnableDefaultRendering(TeleportEffect teleportEffect, int machineEntityId, Rigidbody machineRigidbody)
	{
		bool rendererFlag = true;

		if (_rendererStatus.ContainsKey(machineEntityId))
		{
			rendererFlag = _rendererStatus[machineEntityId];
		}

		for (int i = 0; i < _defaultRenderers[machineEntityId].Count; i++)
		{
			Renderer renderer = _defaultRenderers[machineEntityId][i];
			if (!rendererFlag && (renderer is ParticleSystemRenderer || renderer is TrailRenderer))
				continue;

			renderer.enabled = true;
		}

		FasterList<XWeaponTrail> fasterList = _defaultTrails[machineEntityId];
		if (fasterList != null)
		{
			for (int i = 0; i < fasterList.Count; i++)
			{
				fasterList[i].enabled = true;
			}
		}

		teleportEffect.trailEffect.transform.parent = null;
		teleportEffect.trailEffectParticleSystem.Stop();
		teleportEffect.endEffect.SetActive(true);
		teleportEffect.endEffect.GetComponent<ParticleSystem>().Play();
		teleportEffect.endEffect.transform.parent = null;
		teleportEffect.endEffect.transform.position = machineRigidbody.worldCenterOfMass;
	}

	/// <summary>
	/// Ramps chromatic aberration up, holds it, then ramps it down. The ramp-up loop tests the
	/// value, and Lerp clamps its fraction to 1, so the loop ends once elapsed reaches the up
	/// duration. If the end value is not above the start value, both ramps are skipped. For
	/// example, with up 0.2, cameraTime 1.0 and down 0.3: ramp to 0.2 s, hold until elapsed 0.7
	/// (counted from the start, since elapsed is not reset), then 0.3 s down.
	/// </summary>
	IEnumerator ActivateOverlay()
	{
		float elapsed = 0.0f;
		CloakCameraEffect cloakEffect = Camera.main.GetComponent<CloakCameraEffect>();
		VignetteAndChromaticAberration aberrationEffect = Camera.main.GetComponent<VignetteAndChromaticAberration>();
		float aberrationValue = cloakEffect.startValueAberration;

		while (aberrationValue < cloakEffect.endValueAberration)
		{
			aberrationValue = Mathf.Lerp(cloakEffect.startValueAberration, cloakEffect.endValueAberration, elapsed / cloakEffect.durationUpTransitionAberration);
			aberrationEffect.chromaticAberration = aberrationValue;
			elapsed += Time.deltaTime;
			yield return null;
		}

		while (elapsed < _weaponModuleStats.cameraTime - cloakEffect.durationDownTransitionAberration)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}

		// The ramp down measures its own time from zero.
		elapsed = 0.0f;

		while (aberrationValue > cloakEffect.startValueAberration)
		{
			aberrationValue = Mathf.Lerp(cloakEffect.endValueAberration, cloakEffect.startValueAberration, elapsed / cloakEffect.durationDownTransitionAberration);
			aberrationEffect.chromaticAberration = aberrationValue;
			elapsed += Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Uses the same up, hold and down timing as ActivateOverlay, but every loop tests elapsed
	/// time. The last intensity written stops just short of each target, and the component is
	/// disabled at the end. This component is the same one the aberration coroutine writes to.
	/// </summary>
	IEnumerator ActivateVignette()
	{
		float elapsed = 0.0f;
		CloakCameraEffect cloakEffect = Camera.main.GetComponent<CloakCameraEffect>();
		VignetteAndChromaticAberration vignetteEffect = Camera.main.GetComponent<VignetteAndChromaticAberration>();
		vignetteEffect.enabled = true;

		while (elapsed < cloakEffect.durationUpTransitionVignetting)
		{
			float vignetteValue = Mathf.Lerp(cloakEffect.startValueVignetting, cloakEffect.endValueVignetting, elapsed / cloakEffect.durationUpTransitionVignetting);
			vignetteEffect.intensity = vignetteValue;
			elapsed += Time.deltaTime;
			yield return null;
		}
		while (elapsed < _weaponModuleStats.cameraTime - cloakEffect.durationDownTransitionVignetting)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}
		elapsed = 0.0f;
		while (elapsed < cloakEffect.durationDownTransitionVignetting)
		{
			float fadeOutValue = Mathf.Lerp(cloakEffect.endValueVignetting, cloakEffect.startValueVignetting, elapsed / cloakEffect.durationDownTransitionVignetting);
			vignetteEffect.intensity = fadeOutValue;
			elapsed += Time.deltaTime;
			yield return null;
		}

		vignetteEffect.enabled = false;
	}

	/// <summary>
	/// Fades a float property of the cloak material from 0 to 1 over openTime. It holds until
	/// cameraTime minus closeTime, measured from the start, then fades back to 0 over closeTime.
	/// </summary>
	IEnumerator ActivateCloakFade()
	{
		float elapsed = 0.0f;
		CloakCameraEffect cloakEffect = Camera.main.GetComponent<CloakCameraEffect>();

		while (elapsed < cloakEffect.openTime)
		{
			float alpha = Mathf.Lerp(0.0f, 1.0f, elapsed / cloakEffect.openTime);
			cloakEffect.cloakEffectMaterial.material.SetFloat(StringResolver.ResolveString(1518561103), alpha);
			elapsed += Time.deltaTime;
			yield return null;
		}

		while (elapsed < _weaponModuleStats.cameraTime - cloakEffect.closeTime)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}

		elapsed = 0.0f;
		while (elapsed < cloakEffect.closeTime)
		{
			float fadeOutAlpha = Mathf.Lerp(1.0f, 0.0f, elapsed / cloakEffect.closeTime);
			cloakEffect.cloakEffectMaterial.material.SetFloat(StringResolver.ResolveString(1518561103), fadeOutAlpha);
			elapsed += Time.deltaTime;
			yield return null;
		}
	}

	#region Teleporting

	// Apply teleportation.
	IEnumerator TeleportTasksStart(int ownerId, Camera camera, Rigidbody body, MachineContext machineContext, int machineId)
	{
		// The destination search runs first. Nothing is changed on the body until the move is
		// confirmed to be longer than MAX_TELEPORT_DISTANCE_THRESHOLD_WORTH.
		MachineInfo machine = machineContext.info;
		float moveDistance = _weaponModuleStats.moduleRange;

		// The ray passes through the centre of the screen.
		var screenPoint = new Vector3(Screen.width/2, Screen.height/2, 1);
		Ray cameraRay = camera.ScreenPointToRay(screenPoint);

		// The radius is half the largest bounding dimension. For a size of (4, 2, 6), the largest
		// side is 6 and the radius is 3.
		float machineRadius = machine.MachineSize.x;
		if (machine.MachineSize.z > machineRadius) machineRadius = machine.MachineSize.z;
		if (machine.MachineSize.y > machineRadius) machineRadius = machine.MachineSize.y;
		machineRadius = machineRadius / 2.0f;

		RaycastHit groundHit = new RaycastHit();
		Vector3 surfaceNormal = Vector3.up;

		Quaternion bodyRotation = body.rotation;

		// Move position a bit above ground to prevent ground clipping.
		float extraHeight = 0.2f;
		RaycastHit wallHit;
		// The forward hit test reaches moduleRange on LayerMask03 and includes trigger colliders.
		bool hitWall = Physics.Raycast(cameraRay, out wallHit, _weaponModuleStats.moduleRange, LayerMasks.LayerMask03, QueryTriggerInteraction.Collide);
		bool hitGround = false;
		Vector3 targetPoint;
		Vector3 effectPoint;
		if (hitWall)
		{
			targetPoint = wallHit.point;
			surfaceNormal = wallHit.normal;

			// After a wall hit, the code probes downward on LayerMask04 from one machine height
			// above the hit to find ground under it.
			var probeStart = targetPoint + Vector3.up * machine.MachineSize.y;
			var localCenter = body.centerOfMass;
			var floorY = machine.MachineCenter.y - machine.MachineSize.y * 0.5f;
			var centerOffset = localCenter.y - floorY;
			localCenter.y -= extraHeight + centerOffset;
			hitGround = Physics.Raycast(probeStart, Vector3.down, out groundHit, 16f, LayerMasks.LayerMask04);

			// A wall normal more than 90 degrees from up faces downward, and any ground found
			// under that hit is discarded.
			if (Vector3.Angle(Vector3.up, wallHit.normal) > 90) hitGround = false;

			if (hitGround)
			{
				// The body is tilted to match the ground slope, and this rotation is applied only
				// if the teleport goes ahead.
				var alignRotation = Quaternion.FromToRotation(Vector3.up, groundHit.normal);
				bodyRotation = alignRotation * body.rotation;
				targetPoint = groundHit.point;
				surfaceNormal = groundHit.normal;
			}

			targetPoint -= bodyRotation * localCenter;

			if (hitGround)
			{
				// If the surface is more than 30 degrees off the body's current up, the target is
				// pushed out along the normal by 2.5 radii and the probe point stays on the
				// surface. Otherwise the probe point sits 1.1 radii off the surface.
				if (Vector3.Angle(body.transform.up, groundHit.normal) > 30)
				{
					targetPoint = targetPoint + groundHit.normal * machineRadius * 2.5f;
					effectPoint = groundHit.point;
				}
				else
				{
					effectPoint = groundHit.point + groundHit.normal * machineRadius * 1.1f;
				}
			}
			else
			{
				if (Vector3.Angle(body.transform.up, wallHit.normal) > 30)
				{
					targetPoint = targetPoint + wallHit.normal * machineRadius * 2.5f;
					effectPoint = wallHit.point;
				}
				else
				{
					effectPoint = wallHit.point + wallHit.normal * machineRadius * 1.1f;
				}
			}
		}
		else
		{
			// With no hit, the target lies at full range along the ray. A downward check of one
			// radius decides the rest. Ground that close raises the probe point and sets _jumped.
			// Otherwise _castJump requests a jump after arrival.
			targetPoint = cameraRay.origin + cameraRay.direction * moveDistance;

			if (Physics.Raycast(targetPoint, Vector3.down, machineRadius, LayerMasks.LayerMask04))
			{
				effectPoint = targetPoint + Vector3.up * machineRadius * 2.5f;
				_jumped = true;
			}
			else
			{
				effectPoint = targetPoint;
				_jumped = false;

				_castJump = true;
			}
		}

		var moveDirection = (targetPoint - body.position).normalized;

		Collider[] overlaps;
		// The overlap probe tests the effect point with the machine radius against LayerMask03 and
		// LayerMask09.
		int overlapCount = ObstacleProbe.Overlap(ref effectPoint, machineRadius, LayerMasks.LayerMask03 | LayerMasks.LayerMask09, out overlaps);
		moveDistance = Vector3.Distance(body.position, targetPoint);
		// On overlap, the target steps back toward the machine by 2.5 radii per check. The step
		// direction is taken from a point offset off the surface the same way the target was. For
		// example, with a radius of 2 each step is 5. A distance of 23 can drop to -2 after five
		// steps, and the distance check below then cancels the teleport.
		if (overlapCount > 0)
		{
			if (hitWall)
			{
				if (hitGround)
					moveDirection = (targetPoint - (body.position + groundHit.normal * machineRadius * 2.5f)).normalized;
				else
					moveDirection = (targetPoint - (body.position + wallHit.normal * machineRadius * 2.5f)).normalized;
			}
			else if (_jumped)
			{
				moveDirection = (targetPoint - (body.position + Vector3.up * machineRadius * 2.5f)).normalized;
			}

			while (overlapCount > 0 && moveDistance > 0.0f)
			{
				targetPoint -= moveDirection * machineRadius * 2.5f;
				moveDistance -= machineRadius * 2.5f;
				effectPoint = targetPoint;
				overlapCount = ObstacleProbe.Overlap(ref effectPoint, machineRadius, LayerMasks.LayerMask03 | LayerMasks.LayerMask09, out overlaps);
			}
		}

		var maxHeight = Ceiling.GetCeilingHeight();

		float heightCandidate = 0.0f;

		MachineRotorNode rotorNode;

		// For machines with rotors, the scaled height is compared with the ceiling, but the excess
		// is subtracted from the unscaled y. For example, y = 50 with a modifier of 1.2 gives 60.
		// With a ceiling of 55, the excess is 5 and y becomes 45.
		if (GetNodesDB().QueryNode<MachineRotorNode>(machineId, out rotorNode))
		{
			heightCandidate = targetPoint.y * rotorNode.averageMovementValuesComponent.avgCeilingHeightModifier;
		}
		else
		{
			heightCandidate = targetPoint.y;
		}

		if (heightCandidate > maxHeight)
		{
			var heightExcess = heightCandidate - maxHeight;
			targetPoint.y -= heightExcess;
			moveDistance = Vector3.Distance(body.position, targetPoint);
		}

		// Moves of 6 units or less are cancelled. In that case the cooldown is refunded and a
		// pending jump is dropped.
		if (moveDistance > MAX_TELEPORT_DISTANCE_THRESHOLD_WORTH)
		{
			body.rotation = bodyRotation;
			if (_hoverBladeManager != null)
			{
				// With hover blades, the target is lifted along the surface normal by the hover
				// height.
				targetPoint += surfaceNormal *
							   _hoverBladeManager.GetHoverHeight(null);
			}

			// From here on, new activations are refused and DestroyMachine can abort the teleport.
			_teleporting = true;

			moveDirection = (targetPoint - body.position).normalized;

			// Velocity and angular velocity are saved so the arrival can restore the machine's
			// momentum.
			var savedVelocity = body.velocity;
			var savedAngularVelocity = body.angularVelocity;

			Movement.SetLocked(true);

			// Collisions are off so the body can pass through geometry during the move, and
			// rotation is frozen. The inertia tensor is saved so it can be written back when the
			// constraints are released.
			body.detectCollisions = false;

			_savedInertiaTensor = body.inertiaTensor;

			body.constraints = RigidbodyConstraints.FreezeRotation;

			SendActivateTeleportEvent(true, PlayerQuery.GetMyMachineId(), ownerId);

			// Here machineId is the entity id passed in by OnTeleportActivated, which is the key
			// these caches use.
			var renderers = _defaultRenderers[machineId];
			for (int rendererIndex = 0; rendererIndex < renderers.Count; rendererIndex++)
			{
				renderers[rendererIndex].enabled = false;
			}

			var trails = _defaultTrails[machineId];
			for (int trailIndex = 0; trailIndex < trails.Count; trailIndex++)
			{
				trails[trailIndex].enabled = false;
			}

			var effect = _teleportEffectsDictionary[machineId];
			effect.startEffect.SetActive(true);
			effect.startEffect.GetComponent<ParticleSystem>().Play();
			effect.startEffect.transform.parent = null;
			effect.startEffect.transform.position = body.worldCenterOfMass;

#pragma warning disable 618
			effect.trailEffect.transform.parent = body.transform;
			effect.trailEffect.transform.localPosition = body.centerOfMass;
#pragma warning restore 618
			effect.trailEffect.SetActive(true);
			effect.trailEffectParticleRenderer.enabled = true;
			effect.trailEffectParticleSystem.Play();

			TrailRenderer[] trailRenderers = effect.trailRenderers;
			for (int trailRendererIndex = 0; trailRendererIndex < trailRenderers.Length; trailRendererIndex++)
			{
				trailRenderers[trailRendererIndex].enabled = true;
				// Same trail-time cache as in PlayTeleportEffects, kept separately for the local
				// teleport.
				if (_teleportTrailLifeTime == 0.0f)
				{
					_teleportTrailLifeTime = trailRenderers[trailRendererIndex].time;
				}
				else
				{
					trailRenderers[trailRendererIndex].time = _teleportTrailLifeTime;
				}
			}

			_cameraController.SetCameraControlEnabled(false);
			var startPosition = _cameraController.GetCloakPosition();
			float elapsedTime = 0.0f;
			moveDistance = Vector3.Distance(body.position, targetPoint);

			// The body moves at a constant speed of moveDistance / teleportTime. It stops within
			// 0.1 units of the target or when teleportTime runs out. For example, 30 units over
			// 0.5 s is 60 units per second, or 1 unit per frame at 60 fps.
			while (
				Vector3.SqrMagnitude(targetPoint - body.position) >
				TELEPORT_DISTANCE_THRESHOLD &&
				elapsedTime < _weaponModuleStats.teleportTime)
			{
				body.position = Vector3.MoveTowards(
					body.position,
					targetPoint,
					moveDistance / _weaponModuleStats.teleportTime * Time.deltaTime);

				elapsedTime += Time.deltaTime;
				// Activation must be delayed.
				if (elapsedTime >= _weaponModuleStats.cameraDelay && !_cameraController.IsCloakActive())
				{
					_cameraController.ActivateCloakField(true);
					_cameraController.SetCloakDuration(_weaponModuleStats.cameraTime);
					var endCameraPoint = startPosition + moveDirection * moveDistance;
					_cameraController.SetCloakPosition(endCameraPoint);
					_camera.GetComponent<CloakCameraEffect>().cloakCameraEffect.SetActive(true);
					_cloakTask.Start(ActivateCloakFade(), true);
					_vignetteTask.Start(ActivateVignette(), true);
					_aberrationTask.Start(ActivateOverlay(), true);
				}

				yield return null;
			}

			// If the move finished before cameraDelay, the cloak and screen effects start here so
			// they still play once.
			if (elapsedTime < _weaponModuleStats.cameraDelay)
			{
				_cameraController.ActivateCloakField(true);
				_cameraController.SetCloakDuration(_weaponModuleStats.cameraTime);
				var cameraPoint = startPosition + moveDirection * moveDistance;
				_cameraController.SetCloakPosition(cameraPoint);
				Camera.main.GetComponent<CloakCameraEffect>().cloakCameraEffect.SetActive(true);
				_cloakTask.Start(ActivateCloakFade(), true);
				_vignetteTask.Start(ActivateVignette(), true);
				_aberrationTask.Start(ActivateOverlay(), true);
			}

			// The jump is applied only when the target lay in open air with no ground within one
			// radius below it.
			if (_castJump)
			{
				Cloaking.ApplyUpForce();
				Movement.Jump();
				_castJump = false;
			}

			SendActivateTeleportEvent(false, PlayerQuery.GetMyMachineId(), ownerId);

			// Restores rendering the same way EnableDefaultRendering does, but with the caches
			// taken at the start of the move.
			var rendererVisible = true;
			if (_rendererStatus.ContainsKey(machineId))
			{
				rendererVisible = _rendererStatus[machineId];
			}

			for (int visibleIndex = 0; visibleIndex < renderers.Count; visibleIndex++)
			{
				var renderer = renderers[visibleIndex];
				if (!rendererVisible && (renderer is ParticleSystemRenderer || renderer is TrailRenderer))
				{
					continue;
				}

				renderer.enabled = true;
			}

			for (int trailResetIndex = 0; trailResetIndex < trails.Count; trailResetIndex++)
			{
				trails[trailResetIndex].enabled = true;
			}

			effect.trailEffect.transform.parent = null;
			effect.trailEffectParticleSystem.Stop();
			effect.endEffect.SetActive(true);
			effect.endEffect.GetComponent<ParticleSystem>().Play();
			effect.endEffect.transform.parent = null;
			effect.endEffect.transform.position = body.worldCenterOfMass;

			// Don't apply force if movement is too short.
			if (!Physics.Raycast(body.worldCenterOfMass, savedVelocity.normalized, 8f, LayerMasks.LayerMask03))
			{
				body.velocity = savedVelocity;
				body.angularVelocity = savedAngularVelocity;
			}

			// Physics is released before waiting on the cloak, so the machine can be controlled
			// again while the camera effect finishes.
			body.detectCollisions = true;
			body.constraints = RigidbodyConstraints.None;
			body.inertiaTensor = _savedInertiaTensor;
			Movement.SetLocked(false);

			while (_cameraController.IsCloakActive())
			{
				yield return null;
			}

			// For 0.1 s after the cloak ends, a hover machine has its angular velocity and
			// vertical velocity zeroed every frame.
			elapsedTime = 0.0f;
			while (elapsedTime <= 0.1f)
			{
				if (_hoverBladeManager != null)
				{
					body.angularVelocity = Vector3.zero;
					body.velocity = new Vector3(body.velocity.x, 0.0f, body.velocity.z);
				}
				elapsedTime += Time.deltaTime;
				yield return null;
			}
			// _teleporting clears only after the damping, so an activation during the cloak wait
			// still only cancels its cooldown.
			_teleporting = false;

			// elapsedTime is not reset here, so this wait lasts about 0.9 s more, giving 1 s in
			// total.
			while (elapsedTime <= 1.0f)
			{
				elapsedTime += Time.deltaTime;
				yield return null;
			}

			// Setting the trail time to -1 clears the trails before the trail effect is
			// deactivated.
			for (int fadeIndex = 0; fadeIndex < trailRenderers.Length; fadeIndex++)
			{
				trailRenderers[fadeIndex].time = -1f;
			}

			effect.trailEffect.SetActive(false);
		}
		else
		{
			_castJump = false;
			Modules.CancelCooldown(ItemCategory.TeleportModule, ownerId);
		}
	}

	/// <summary>
	/// Waits one remote trail lifetime so the trails can fade, clears them, and deactivates the
	/// trail effect one frame later. If the lifetime cache is still 0, the wait lasts a single
	/// frame.
	/// </summary>
	IEnumerator StartFollowingEnd(TeleportEffect effect, int machineEntityId, Rigidbody machineRigidbody)
	{
		float elapsed = 0;
		while (elapsed <= _remoteTrailLifeTime)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}

		TrailRenderer[] trailRenderers = effect.trailRenderers;
		for (int index = 0; index < trailRenderers.Length; index++)
		{
			trailRenderers[index].time = -1f;
		}

		yield return null;

		effect.trailEffect.SetActive(false);
	}

	#endregion
	#endregion

	/// <summary>
	/// The minimum move length in world units, and the arrival tolerance of 0.1 units stored
	/// squared to match SqrMagnitude.
	/// </summary>
	const float MAX_TELEPORT_DISTANCE_THRESHOLD_WORTH = 6f;
	const float TELEPORT_DISTANCE_THRESHOLD = 0.1f * 0.1f;

	List<TeleportModuleItem> _teleportModules = new List<TeleportModuleItem>();
	/// <summary>
	/// Remote modules, keyed by owner id.
	/// </summary>
	Dictionary<int, List<TeleportModuleItem>> _remoteTeleportModules = new Dictionary<int, List<TeleportModuleItem>>();
	/// <summary>
	/// Both render caches are filled by OnMachineRegistered and keyed by entity id.
	/// </summary>
	Dictionary<int, FasterList<Renderer>> _defaultRenderers = new Dictionary<int, FasterList<Renderer>>();
	Dictionary<int, FasterList<XWeaponTrail>> _defaultTrails = new Dictionary<int, FasterList<XWeaponTrail>>();
	/// <summary>
	/// Keyed by the weapon owner's machine id in Add, and read with entity ids elsewhere.
	/// </summary>
	Dictionary<int, TeleportEffect> _teleportEffectsDictionary = new Dictionary<int, TeleportEffect>();
	TeleportMessage _teleportMessage = new TeleportMessage();
	/// <summary>
	/// Latest visibility per id. An id with no entry counts as visible.
	/// </summary>
	Dictionary<int, bool> _rendererStatus = new Dictionary<int, bool>();

	CameraController _cameraController;
	WeaponStatsData _weaponModuleStats;
	ITaskRoutine _teleportTask;
	ITaskRoutine _cloakTask;
	ITaskRoutine _vignetteTask;
	ITaskRoutine _aberrationTask;
	ITaskRoutine _trailFadeTask;
	/// <summary>
	/// Cached trail times, one for the local teleport and one for PlayTeleportEffects and
	/// StartFollowingEnd. A value of 0 means no trail time has been cached yet.
	/// </summary>
	float _teleportTrailLifeTime;
	float _remoteTrailLifeTime;
	Camera _camera;
	bool _teleporting;
	bool _jumped;
	/// <summary>
	/// Set when an open-air destination needs a jump after arrival. It is cleared by the jump, by a
	/// cancelled teleport and by DestroyMachine.
	/// </summary>
	bool _castJump;
	HoverBladeManager _hoverBladeManager;
	Vector3 _savedInertiaTensor;
	IEngineNodeDB _nodesDB;
}
