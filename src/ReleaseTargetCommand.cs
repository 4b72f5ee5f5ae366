/*
 * Removes a player, and everything linked to it, from the match's registries once its id has been
 * injected. The name is read before any removal because two registries need it. Each child id
 * under the player in ParentChildIndex is cleared from six per-child registries before the parent
 * link is removed. The player itself is then dropped from the alive, target, placement, match and
 * id registries.
 */
using Mothership;
using Svelto.Command;
using Svelto.IoC;

internal sealed partial class ReleaseTargetCommand : IInjectableCommand<int>, ICommand
{
	public ReleaseTargetCommand()
	{
	}

	[Inject]
	public ParentChildIndex Systems
	{
		private get
		{
			return this.systems;
		}
		set
		{
			this.systems = value;
		}
	}

	[Inject]
	public PlayerIdRegistry PlayerDataStore
	{
		private get
		{
			return this.playerDataStore;
		}
		set
		{
			this.playerDataStore = value;
		}
	}

	[Inject]
	public IMatchState NetworkService
	{
		private get
		{
			return this.networkService;
		}
		set
		{
			this.networkService = value;
		}
	}

	[Inject]
	public PlacementRules HealthStore
	{
		private get
		{
			return this.healthStore;
		}
		set
		{
			this.healthStore = value;
		}
	}

	[Inject]
	public TargetRigidbodyRegistry WeaponStore
	{
		private get
		{
			return this.weaponStore;
		}
		set
		{
			this.weaponStore = value;
		}
	}

	[Inject]
	public ColliderLookup InventoryStore
	{
		private get
		{
			return this.inventoryStore;
		}
		set
		{
			this.inventoryStore = value;
		}
	}

	[Inject]
	public GameObjectMap PlayerStateStore
	{
		private get
		{
			return this.playerStateStore;
		}
		set
		{
			this.playerStateStore = value;
		}
	}

	[Inject]
	public WeaponRaycastContainer RaycastContainer
	{
		private get
		{
			return this.raycastContainer;
		}
		set
		{
			this.raycastContainer = value;
		}
	}

	[Inject]
	public ITargetRegistry PlayerQuery
	{
		private get
		{
			return this.playerQuery;
		}
		set
		{
			this.playerQuery = value;
		}
	}

	[Inject]
	public MachineRegistry LifeStore
	{
		private get
		{
			return this.lifeStore;
		}
		set
		{
			this.lifeStore = value;
		}
	}

	[Inject]
	public CubeEventsRegistry TargetStore
	{
		private get
		{
			return this.targetStore;
		}
		set
		{
			this.targetStore = value;
		}
	}

	[Inject]
	public AliveChecker RaycastService
	{
		private get
		{
			return this.raycastService;
		}
		set
		{
			this.raycastService = value;
		}
	}

	/// <summary>
	/// Stores the id that Execute uses; it must be called first.
	/// </summary>
	public ICommand Inject(int value)
	{
		this.targetId = value;
		return this;
	}

	public void Execute()
	{
		this.ReleaseTarget();
	}

	private void ReleaseTarget()
	{
		int playerId = this.targetId;
		// Read before NetworkService.RemovePlayer runs below, because the name is passed to two
		// unregister calls.
		string playerName = this.NetworkService.GetName(playerId);
		this.TargetStore.UnregisterPlayer(playerId, playerName);
		// Child ids are collected while the player is still linked in Systems, before Unlink runs.
		System.Collections.Generic.IList<int> machineIds = this.Systems.GetChildren(TargetType.Player, playerId);
		for (int i = 0; i < machineIds.Count; i++)
		{
			this.UnregisterPlayer(machineIds[i]);
		}
		this.Systems.Unlink(TargetType.Player, playerId);
		this.RaycastService.RemovePlayer(playerId, playerName);
		this.PlayerQuery.Unregister(TargetType.Player, playerId);
		this.HealthStore.Remove(TargetType.Player, playerId);
		this.NetworkService.RemovePlayer(playerId);
		this.PlayerDataStore.Remove(playerId);
	}

	/// <summary>
	/// Clears one child id from the raycast, game-object, rigidbody, collider, hitbox and machine
	/// registries, each keyed with TargetType.Player.
	/// </summary>
	private void UnregisterPlayer(int playerId)
	{
		this.RaycastContainer.UnregisterWeaponRaycast(playerId);
		this.PlayerStateStore.Unregister(TargetType.Player, playerId);
		this.WeaponStore.RemoveRigidbody(TargetType.Player, playerId);
		this.InventoryStore.UnregisterColliders(TargetType.Player, playerId);
		this.InventoryStore.UnregisterHitboxes(TargetType.Player, playerId);
		this.LifeStore.Unregister(TargetType.Player, playerId);
	}

	private int targetId;

	private ParentChildIndex systems;

	private PlayerIdRegistry playerDataStore;

	private IMatchState networkService;

	private PlacementRules healthStore;

	private TargetRigidbodyRegistry weaponStore;

	private ColliderLookup inventoryStore;

	private GameObjectMap playerStateStore;

	private WeaponRaycastContainer raycastContainer;

	private ITargetRegistry playerQuery;

	private MachineRegistry lifeStore;

	private CubeEventsRegistry targetStore;

	private AliveChecker raycastService;
}
