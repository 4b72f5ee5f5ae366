/*
 * Turns a freshly built machine into the locally controlled player. It attaches player-side
 * components to the object that holds the machine's primary rigidbody, initialises movement
 * subsystems resolved from the service locator, registers the machine as a crosshair target, and
 * then notifies listeners. Four listener chains (player spawned, weapon raycast, machine built,
 * level changed) each start as a no-op, so they are invoked without null checks, and handlers are
 * added or removed under an instance lock. Every injected property must be set before SpawnMachine
 * runs, because it reads them directly.
 */
using Simulation;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class MachineSpawner
{
    /// <summary>
    /// Receives the stripper passed to SpawnMachine, only after all setup for that machine is done.
    /// </summary>
    private Action<RigidbodyStripper> playerSpawned;

    private Action<PlayerWeaponRaycast> weaponRaycast;

    private Action<GameObject, MachineInfo, bool> machineBuilt;

    private Action<int> levelChanged;

    private AimPointTicker registry;

    private IMonoBehaviourFactory monoFactory;

    private ITicker ticker;

    private GroundHeight groundHeight;

    private IGameObjectFactory gameObjectFactory;

    private FrameworkEvents machineSettings;

    private ServiceLocator typeResolver;

    private CrosshairView binder;

    private CameraAngleTracker playerLifecycle;

    private MachineRegistry machines;

    /// <summary>
    /// Cached no-op handlers shared by all instances; each is created once and assigned as a
    /// chain's starting delegate, so the chain stays non-null while that default remains in it.
    /// </summary>
    private static Action<RigidbodyStripper> defaultPlayerSpawnedHandler;

    private static Action<PlayerWeaponRaycast> defaultWeaponRaycastHandler;

    private static Action<GameObject, MachineInfo, bool> defaultMachineBuiltHandler;

    public MachineSpawner()
    {
        if (MachineSpawner.defaultPlayerSpawnedHandler == null)
        {
            MachineSpawner.defaultPlayerSpawnedHandler = new Action<RigidbodyStripper>(MachineSpawner.IgnorePlayerSpawned);
        }
        this.playerSpawned = MachineSpawner.defaultPlayerSpawnedHandler;
        if (MachineSpawner.defaultWeaponRaycastHandler == null)
        {
            MachineSpawner.defaultWeaponRaycastHandler = new Action<PlayerWeaponRaycast>(MachineSpawner.IgnoreWeaponRaycast);
        }
        this.weaponRaycast = MachineSpawner.defaultWeaponRaycastHandler;
        if (MachineSpawner.defaultMachineBuiltHandler == null)
        {
            MachineSpawner.defaultMachineBuiltHandler = new Action<GameObject, MachineInfo, bool>(MachineSpawner.IgnoreMachineBuilt);
        }
        this.machineBuilt = MachineSpawner.defaultMachineBuiltHandler;
        // The level chain starts with a fresh no-op lambda per instance rather than a cached
        // static one.
        this.levelChanged = new Action<int>(delegate(int a)
        {
            return;
        });
    }

    /// <summary>
    /// Combining builds a new delegate, so the lock keeps two concurrent additions from losing one
    /// another.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPlayerSpawnedHandler(Action<RigidbodyStripper> a)
    {
        this.playerSpawned = (Action<RigidbodyStripper>)Delegate.Combine(this.playerSpawned, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePlayerSpawnedHandler(Action<RigidbodyStripper> a)
    {
        this.playerSpawned = (Action<RigidbodyStripper>)Delegate.Remove(this.playerSpawned, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddWeaponRaycastHandler(Action<PlayerWeaponRaycast> a)
    {
        this.weaponRaycast = (Action<PlayerWeaponRaycast>)Delegate.Combine(this.weaponRaycast, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveWeaponRaycastHandler(Action<PlayerWeaponRaycast> a)
    {
        this.weaponRaycast = (Action<PlayerWeaponRaycast>)Delegate.Remove(this.weaponRaycast, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddMachineBuiltHandler(Action<GameObject, MachineInfo, bool> a)
    {
        this.machineBuilt = (Action<GameObject, MachineInfo, bool>)Delegate.Combine(this.machineBuilt, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveMachineBuiltHandler(Action<GameObject, MachineInfo, bool> a)
    {
        this.machineBuilt = (Action<GameObject, MachineInfo, bool>)Delegate.Remove(this.machineBuilt, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLevelHandler(Action<int> a)
    {
        this.levelChanged = (Action<int>)Delegate.Combine(this.levelChanged, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLevelHandler(Action<int> a)
    {
        this.levelChanged = (Action<int>)Delegate.Remove(this.levelChanged, a);
    }

    [Svelto.IoC.Inject]
    public AimPointTicker Registry
    {
        private get
        {
            return this.registry;
        }
        set
        {
            this.registry = value;
        }
    }

    [Svelto.IoC.Inject]
    public IMonoBehaviourFactory MonoFactory
    {
        private get
        {
            return this.monoFactory;
        }
        set
        {
            this.monoFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public ITicker Ticker
    {
        private get
        {
            return this.ticker;
        }
        set
        {
            this.ticker = value;
        }
    }

    [Svelto.IoC.Inject]
    public GroundHeight GroundHeightSource
    {
        private get
        {
            return this.groundHeight;
        }
        set
        {
            this.groundHeight = value;
        }
    }

    [Svelto.IoC.Inject]
    public IGameObjectFactory GameObjectFactory
    {
        private get
        {
            return this.gameObjectFactory;
        }
        set
        {
            this.gameObjectFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public FrameworkEvents MachineSettings
    {
        private get
        {
            return this.machineSettings;
        }
        set
        {
            this.machineSettings = value;
        }
    }

    [Svelto.IoC.Inject]
    public ServiceLocator TypeResolver
    {
        private get
        {
            return this.typeResolver;
        }
        set
        {
            this.typeResolver = value;
        }
    }

    [Svelto.IoC.Inject]
    public CrosshairView Binder
    {
        get
        {
            return this.binder;
        }
        private set
        {
            this.binder = value;
        }
    }

    [Svelto.IoC.Inject]
    public CameraAngleTracker PlayerLifecycle
    {
        get
        {
            return this.playerLifecycle;
        }
        private set
        {
            this.playerLifecycle = value;
        }
    }

    [Svelto.IoC.Inject]
    public MachineRegistry Machines
    {
        private get
        {
            return this.machines;
        }
        set
        {
            this.machines = value;
        }
    }

    /// <summary>
    /// Parameter a supplies the primary rigidbody; b and g are only forwarded to the machine-built
    /// handlers. Order matters: components that take the input wrapper are initialised after it is
    /// built, and notifications fire only after every component, the new name and the crosshair
    /// registration are in place.
    /// </summary>
    public void SpawnMachine(RigidbodyStripper a, MachineInfo b, bool g)
    {
        // The context captures the rigidbody and its GameObject so the factory callbacks below add
        // components to that same object.
        SpawnContext context = new SpawnContext();
        context.rigidbody = a.primaryRigidbody;
        context.machineObject = context.rigidbody.gameObject;
        // The machine base is found from the rigidbody object's transform, and it is what
        // machine-built handlers receive, not the rigidbody object.
        GameObject machineBase = GameObjectResolver.FindMachineBase(context.machineObject.transform);
        // The factory calls CreateLocalRigidbody, which adds the component and points it at the
        // primary rigidbody.
        this.MonoFactory.Build<LocalPlayerRigidbody>(new Func<LocalPlayerRigidbody>(context.CreateLocalRigidbody));
        context.machineObject.AddComponent<CollisionAudio>();
        // The single input wrapper built here is shared by the machine component, the extra-input
        // component and the skis.
        MachineInputWrapper machineInputWrapper = this.MonoFactory.Build<MachineInputWrapper>(new Func<MachineInputWrapper>(context.CreateInputWrapper));
        // Each subsystem is resolved from the service locator by type and given the shared ticker.
        IMachineComponent machineComponent = this.TypeResolver.Resolve(typeof(IMachineComponent)) as IMachineComponent;
        machineComponent.InitialiseComponent(context.rigidbody, machineInputWrapper, this.Ticker, this.PlayerLifecycle, this.Machines);
        IMachineExtraInputComponent machineExtraInputComponent = this.TypeResolver.Resolve(typeof(IMachineExtraInputComponent)) as IMachineExtraInputComponent;
        machineExtraInputComponent.InitialiseMachineExtraInput(context.rigidbody, machineInputWrapper, this.Ticker);
        HoverBladeManager hoverBladeManager = this.TypeResolver.Resolve(typeof(HoverBladeManager)) as HoverBladeManager;
        hoverBladeManager.InitialiseHoverBlades(context.machineObject, this.Ticker, this.PlayerLifecycle);
        AntiGravCubeManager antiGravCubeManager = this.TypeResolver.Resolve(typeof(AntiGravCubeManager)) as AntiGravCubeManager;
        antiGravCubeManager.InitialiseMachineAntiGravCubes(context.machineObject, this.Ticker);
        SkiManager skiManager = this.TypeResolver.Resolve(typeof(SkiManager)) as SkiManager;
        skiManager.InitialiseMachineSkis(context.rigidbody, machineInputWrapper, this.Ticker);
        // Boosters and build-height handling are created fresh for each spawn rather than resolved
        // from the locator.
        BoosterBundle boosterBundle = new BoosterBundle();
        boosterBundle.Setup(context.rigidbody, this.Ticker, this.GameObjectFactory, this.MachineSettings);
        MachineBuildHeightManager machineBuildHeightManager = new MachineBuildHeightManager();
        // Ground height is read once at spawn time and passed in as a value.
        machineBuildHeightManager.Setup(context.rigidbody, this.Ticker, this.GroundHeightSource.GetGroundHeight(), this.GameObjectFactory, this.MachineSettings);
        // The raycast component is kept so the weapon-raycast handlers can receive it at the end.
        PlayerWeaponRaycast id = this.MonoFactory.Build<PlayerWeaponRaycast>(new Func<PlayerWeaponRaycast>(context.CreateWeaponRaycast));
        context.machineObject.name = StringResolver.ResolveString(1518555521);
        // Registration adds the machine to the crosshair view's targets and attaches
        // LocallyControlTeleportAway.
        this.RegisterMachine(context.machineObject);
        this.MonoFactory.Build<CurableLocalPlayer>(new Func<CurableLocalPlayer>(context.CreateCurableLocalPlayer));
        // The static setup hook runs before any listener is notified.
        MachineSetup.OnLocalMachineSpawned();
        // Listeners run in this order: player spawned, weapon raycast, machine built.
        this.playerSpawned(a);
        this.weaponRaycast(id);
        this.machineBuilt(machineBase, b, g);
    }

    /// <summary>
    /// Forwards a level number to every level handler; with none added, only the no-op runs.
    /// </summary>
    public void NotifyLevel(int a)
    {
        this.levelChanged(a);
    }

    private void RegisterMachine(GameObject a)
    {
        this.Binder.AddTarget(a);
        a.AddComponent<LocallyControlTeleportAway>();
    }

    private static void IgnorePlayerSpawned(RigidbodyStripper a)
    {
    }

    private static void IgnoreWeaponRaycast(PlayerWeaponRaycast a)
    {
    }

    private static void IgnoreMachineBuilt(GameObject a, MachineInfo b, bool g)
    {
    }

    /// <summary>
    /// Holds the machine's GameObject and rigidbody for the factory callbacks; each Create method
    /// adds one component to that GameObject and returns it.
    /// </summary>
    private sealed class SpawnContext
    {
        internal GameObject machineObject;

        internal Rigidbody rigidbody;

        public SpawnContext()
        {
        }

        /// <summary>
        /// Links the new component to the captured primary rigidbody, so the rigidbody field must
        /// be set before the factory calls this.
        /// </summary>
        internal LocalPlayerRigidbody CreateLocalRigidbody()
        {
            LocalPlayerRigidbody localPlayerRigidbody = this.machineObject.AddComponent<LocalPlayerRigidbody>();
            localPlayerRigidbody.rb = this.rigidbody;
            return localPlayerRigidbody;
        }

        internal MachineInputWrapper CreateInputWrapper()
        {
            return this.machineObject.AddComponent<MachineInputWrapper>();
        }

        internal PlayerWeaponRaycast CreateWeaponRaycast()
        {
            return this.machineObject.AddComponent<PlayerWeaponRaycast>();
        }

        internal CurableLocalPlayer CreateCurableLocalPlayer()
        {
            return this.machineObject.AddComponent<CurableLocalPlayer>();
        }
    }
}
