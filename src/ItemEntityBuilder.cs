/// <summary>
/// Whenever the cube events registry reports a machine's parts, sets the owner on each part's
/// behaviour component and registers the part with the entity factory. It subscribes once
/// dependencies are injected and unsubscribes when the framework is destroyed.
/// </summary>
internal sealed class ItemEntityBuilder : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction
{
	private CubeEventsRegistry _entityStore;

	private ITargetRegistry _itemRegistry;

	private Svelto.ES.IEntityFactory _entityFactory;

	public ItemEntityBuilder()
	{
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.EntityStore.Subscribe(new System.Action<CubeChangedData>(this.OnDataNotifierOnBeforeEveryNetsim));
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.EntityStore.Unsubscribe(new System.Action<CubeChangedData>(this.OnDataNotifierOnBeforeEveryNetsim));
	}

	[Svelto.IoC.Inject]
	internal CubeEventsRegistry EntityStore
	{
		private get
		{
			return this._entityStore;
		}
		set
		{
			this._entityStore = value;
		}
	}

	[Svelto.IoC.Inject]
	internal ITargetRegistry ItemRegistry
	{
		private get
		{
			return this._itemRegistry;
		}
		set
		{
			this._itemRegistry = value;
		}
	}

	[Svelto.IoC.Inject]
	internal Svelto.ES.IEntityFactory EntityFactory
	{
		private get
		{
			return this._entityFactory;
		}
		set
		{
			this._entityFactory = value;
		}
	}

	/// <summary>
	/// Walks the colliders from last to first. Parts with an item descriptor are modules, boosters
	/// or, by default, weapons; parts without one are movement parts or wheel colliders.
	/// </summary>
	private void OnDataNotifierOnBeforeEveryNetsim(CubeChangedData data)
	{
		MachineContext parts = data.parts;
		int owner = data.owner;
		// The team looked up for the owner is what the SetOwner calls receive as their database id
		// argument.
		int databaseID = this.ItemRegistry.GetTeam(TargetType.Player, owner);
		int ownerIndex = parts.ownerIndex;
		for (int i = parts.colliders.Count - 1; i >= 0; i--)
		{
			InventoryItem cube = parts.colliders[i];
			ItemDescriptor itemDescriptor = cube.GetCubeData().itemDescriptor;
			if (itemDescriptor != null)
			{
				UnityEngine.Transform transform = parts.healthState.GetCubeObject(cube.GridPos).transform;
				bool destroy = data.destroy;
				// Flags shared by the SetOwner calls below: whether the owner is local, and
				// whether the owner is not on this client's team.
				bool m3AutoExplosion = this.ItemRegistry.IsLocal(TargetType.Player, owner);
				bool useAICModule = !this.ItemRegistry.IsOnMyTeam(TargetType.Player, owner);
				if (itemDescriptor is ModuleDescriptor)
				{
					// Shield and cloak modules have no null check, so their object must carry a
					// BaseModuleMonoBehaviour; they also take the rigidbody of the first tracked
					// item.
					if (itemDescriptor.itemCategory == ItemCategory.ShieldModule || itemDescriptor.itemCategory == ItemCategory.CloakModule)
					{
						Simulation.BaseModuleMonoBehaviour component = transform.GetComponent<Simulation.BaseModuleMonoBehaviour>();
						component.SetOwner(owner, databaseID, ownerIndex, m3AutoExplosion, useAICModule, destroy);
						component.SetMachineRigidBody(parts.trackedItems[0].primaryRigidbody);
					}
					else
					{
						Simulation.ModuleMonoBehaviour component2 = transform.GetComponent<Simulation.ModuleMonoBehaviour>();
						if (component2 != null)
						{
							component2.SetOwner(owner, databaseID, ownerIndex, m3AutoExplosion, useAICModule, destroy);
						}
					}
				}
				else if (itemDescriptor is BoosterDescriptor)
				{
					Simulation.PowerModuleEntity component3 = transform.GetComponent<Simulation.PowerModuleEntity>();
					if (component3 != null)
					{
						component3.SetOwner(owner);
					}
				}
				else
				{
					// Any descriptor that is neither a module nor a booster is handled as a weapon
					// and also receives its grid position.
					Simulation.BaseWeaponMonoBehaviour component4 = transform.GetComponent<Simulation.BaseWeaponMonoBehaviour>();
					if (component4 != null)
					{
						component4.SetOwner(owner, databaseID, ownerIndex, m3AutoExplosion, useAICModule, destroy);
						component4.SetGridPos(cube.GridPos);
					}
				}
				// Each described part becomes an entity keyed by its GameObject's instance id; a
				// part lacking a descriptor holder only logs a warning.
				Svelto.ES.IEntityDescriptorHolder component5 = transform.gameObject.GetComponent<Svelto.ES.IEntityDescriptorHolder>();
				if (component5 != null)
				{
					this.EntityFactory.BuildEntity(transform.gameObject.GetInstanceID(), component5.BuildDescriptorType());
				}
				else
				{
					Utility.Console.LogWarning(StringResolver.ResolveString(1518516828));
				}
			}
			else
			{
				UnityEngine.Transform transform2 = parts.healthState.GetCubeObject(cube.GridPos).transform;
				// Movement parts fetch the descriptor holder without a check, so they must carry
				// one.
				Simulation.Hardware.Movement.MovementPartOwnerComponentImplementor component6 = transform2.GetComponent<Simulation.Hardware.Movement.MovementPartOwnerComponentImplementor>();
				if (component6 != null)
				{
					bool isleavesCollision = data.destroy;
					bool isTB = this.ItemRegistry.IsLocal(TargetType.Player, owner);
					component6.SetOwner(ownerIndex, isTB, isleavesCollision);
					this.EntityFactory.BuildEntity(transform2.gameObject.GetInstanceID(), transform2.GetComponent<Svelto.ES.IEntityDescriptorHolder>().BuildDescriptorType());
				}
				else
				{
					// Parts that are neither movement parts nor wheel colliders are skipped. Wheel
					// colliders are built with a descriptor wrapping the creator component, keyed
					// by the Transform's instance id.
					Simulation.WheelColliderCreator component7 = transform2.GetComponent<Simulation.WheelColliderCreator>();
					if (component7 != null)
					{
						WheelColliderEntityDescriptor structure = new WheelColliderEntityDescriptor(new object[]
						{
							component7
						});
						this.EntityFactory.BuildEntity(transform2.GetInstanceID(), structure);
					}
				}
			}
		}
	}
}
