/// <summary>
/// Sets up the client side of the network session as soon as it is constructed, and later opens the
/// connection when Start is called. The constructor stores its dependencies and then creates the
/// network services before running Initialise, and that order matters because Initialise uses the
/// dispatcher, sender, command builder and connection that the first step creates. During setup the
/// connection is resolved from the ServiceLocator as a Bolt client. It shares the dispatcher with a
/// connection status handler, and the aim ticker gets a pv sink. Initialise adds a
/// PlayerInputComponent to the context and registers factory builders that resolve objects from the
/// ServiceLocator. It then passes the connection to the disconnect-on-destroy handler and calls
/// EnableYellowRoad with the shared services. Start keeps the application running in the background
/// and connects using the address and port from effectsPool.
/// </summary>
internal sealed class NetworkBootstrapper : NetworkInitialisationBase, INetworkInitialisation {
    private Svelto.ES.Legacy.IEntitySystemContext context;
    private Svelto.IoC.IContainer container;
    private INetworkConnectionClient connection;
    private NetworkEventDispatcher2 eventDispatcher;
    private NetworkEventSender eventSender;
    private AimPointTicker aimTicker;
    private CommandBuilder commandBuilder;
    private Svelto.Factories.IMonoBehaviourFactory factory;
    private IEffectsPool effectsPool;

    public NetworkBootstrapper(Svelto.ES.Legacy.IEntitySystemContext context, Svelto.IoC.IContainer container, Svelto.Factories.IMonoBehaviourFactory factory, IEffectsPool effectsPool) {
        this.context = context;
        this.factory = factory;
        this.container = container;
        this.effectsPool = effectsPool;
        CreateNetworkServices();
        Initialise();
    }

    public void Start() {
        UnityEngine.Application.runInBackground = true;
        connection.Connect(effectsPool.GetAddress(), effectsPool.GetPort());
    }

    private void BuildClientBehaviours() {
        factory.Build<NetworkMachineSyncBoltClient>(CreateMachineSync);
        factory.Build<ServerTimeClientTicker>(() => {
            return ServiceLocator.GetInstance().Resolve<ServerTimeClientTicker>();
        });
        ServiceLocator.GetInstance().Resolve<NetworkDisconnectionOnDestroyClient>().networkConnection = connection;
    }

    private void AddComponents() {
        context.AddComponent(new PlayerInputComponent());
    }

    private void CreateNetworkServices() {
        eventDispatcher = new CommandDispatcher2();
        eventSender = container.Build<NetworkEventSender>();
        commandBuilder = container.Build<CommandBuilder>();
        aimTicker = container.Build<AimPointTicker>();
        SetupConnection();
    }

    private void SetupConnection() {
        ServiceLocator.GetInstance().Resolve<RobotStreamContainerBolt>();
        NetworkConnectionClientBolt client = ServiceLocator.GetInstance().Resolve<NetworkConnectionClientBolt>();
        client.eventDispatcher = eventDispatcher;
        connection = client;
        ServiceLocator.GetInstance().Resolve<NetworkConnectionEventHandlerBoltClient>().connectionStatusHandler = new ConnectionStatusHandler(eventDispatcher, effectsPool);
        aimTicker.SetAimSink(new pv());
    }

    private void Initialise() {
        AddComponents();
        BuildClientBehaviours();
        EnableYellowRoad(container, commandBuilder, eventDispatcher, eventSender);
    }

    private static NetworkMachineSyncBoltClient CreateMachineSync() {
        return ServiceLocator.GetInstance().Resolve<NetworkMachineSyncBoltClient>();
    }
}
