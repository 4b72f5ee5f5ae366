/// <summary>
/// Wires up the client network layer at construction and connects on Start. The constructor first
/// builds the event dispatcher, sender, command builder and aim ticker and creates the connection,
/// then sets up the body context and network behaviours, and finally enables command routing with
/// the built pieces; each later step reads fields the earlier ones set.
/// </summary>
internal sealed class NetworkStartup : NetworkInitialisationBase, INetworkInitialisation
{
	private IEffectsPool MultiplayerENV;

	private Svelto.ES.Legacy.IEntitySystemContext _bodyContext;

	private Svelto.IoC.IContainer _container;

	private INetworkConnectionClient _networkConnection;

	private NetworkEventDispatcher2 _networkEventManager;

	private NetworkEventSender _networkInvocation;

	private CommandBuilder _commandBuilder;

	private AimPointTicker _aimPointTicker;

	private Svelto.Factories.IMonoBehaviourFactory _monoBehaviourFactory;

	public NetworkStartup(Svelto.ES.Legacy.IEntitySystemContext bodyContext, Svelto.IoC.IContainer container, Svelto.Factories.IMonoBehaviourFactory monoBehaviourFactory, IEffectsPool multiplayerENV)
	{
		this._bodyContext = bodyContext;
		this._monoBehaviourFactory = monoBehaviourFactory;
		this._container = container;
		this.MultiplayerENV = multiplayerENV;
		// Must run before SetupYellowRoad: SetupNetwork reads _networkConnection, and
		// EnableYellowRoad reads the dispatcher, sender and command builder created here.
		this.SetupUnityNetworkView();
		this.SetupYellowRoad();
	}

	/// <summary>
	/// Keeps the application running while unfocused, then connects to the address and port from
	/// the injected environment.
	/// </summary>
	public void Start()
	{
		UnityEngine.Application.runInBackground = true;
		this._networkConnection.Connect(this.MultiplayerENV.GetAddress(), this.MultiplayerENV.GetPort());
	}

	private void SetupNetwork()
	{
		this._monoBehaviourFactory.Build<NetworkMachineSyncUnityClient>(() => ServiceLocator.GetInstance().Resolve<NetworkMachineSyncUnityClient>());
		this._monoBehaviourFactory.Build<ServerTimeClientTicker>(() => ServiceLocator.GetInstance().Resolve<ServerTimeClientTicker>());
		// Hands the connection created in CreateNetworkDiscovery to the resolved disconnection
		// client.
		ServiceLocator.GetInstance().Resolve<NetworkDisconnectionOnDestroyClient>().networkConnection = this._networkConnection;
	}

	private void SetupBodyContext()
	{
		this._bodyContext.AddComponent(new PlayerInputComponent());
	}

	private void SetupUnityNetworkView()
	{
		UnityEngine.NetworkView networkView = ServiceLocator.GetInstance().Resolve<UnityEngine.NetworkView>();
		networkView.viewID = default(UnityEngine.NetworkViewID);
		this._networkEventManager = new CommandDispatcher2();
		this._networkInvocation = this._container.Build<NetworkEventSender>();
		this._commandBuilder = this._container.Build<CommandBuilder>();
		this._aimPointTicker = this._container.Build<AimPointTicker>();
		// Runs last because it needs the dispatcher and the aim ticker built above.
		this.CreateNetworkDiscovery();
	}

	private void CreateNetworkDiscovery()
	{
		NetworkConnection networkDiscoveryClientUnity = new NetworkConnection();
		networkDiscoveryClientUnity.SetNetworkEventBus(this._networkEventManager);
		// The connection and the connection-status handler are given the same dispatcher instance.
		this._networkConnection = networkDiscoveryClientUnity;
		// The new GameObject hosts the connection event handler component.
		UnityEngine.GameObject gameObject = new UnityEngine.GameObject(StringResolver.ResolveString(1518504752));
		NetworkConnectionEventHandlerUnityClient networkConnectionEventHandlerUnityClient = gameObject.AddComponent<NetworkConnectionEventHandlerUnityClient>();
		networkConnectionEventHandlerUnityClient.connectionStatusHandler = new ConnectionStatusHandler(this._networkEventManager, this.MultiplayerENV);
		this._aimPointTicker.SetAimSink(ServiceLocator.GetInstance().Resolve<DataSenderClientUnity>());
	}

	private void SetupYellowRoad()
	{
		this.SetupBodyContext();
		this.SetupNetwork();
		this.EnableYellowRoad(this._container, this._commandBuilder, this._networkEventManager, this._networkInvocation);
	}
}
