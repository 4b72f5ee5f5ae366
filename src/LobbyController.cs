/// <summary>
/// Runs a lobby that places incoming spawns into numbered instance slots, frees them again, and
/// ends the session when the world switches. After a level loads, ids 1–100 except the loaded one
/// become free and an account request is sent. Each spawn takes a random free id, records its owner
/// and builds the machine. A release sends an owner request, counts it pending and frees the id.
/// Disconnects, kicks and lost connections stop activity and show an error. Leaving waits for
/// pending releases, then for a leave request.
/// </summary>
internal sealed class LobbyController : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction {
	/* Fields */
	private bool _disconnected;
	private bool _leaveRequestDone;
	/// <summary>
	/// Release requests sent but not yet answered. _LeaveWorld waits for this to reach zero, and a
	/// disconnect resets it to zero.
	/// </summary>
	private int _pendingReleaseRequests;
	private IServiceHost _serviceHost;
	private MachineSpawner2 _slotService;
	private IFactoryRegistry _requestFactory;
	private CubeDamageEvents _serviceSlots;
	private ITargetRegistry _teamLookup;
	private MachineSpawner _slotEvents;
	private GameModeProvider _worldEvents;
	private ServiceHostFactory _entityFactory;
	private CommandBuilder _commandFactory;
	private IGuiNavigator _shortcutService;
	private RandomSource _randomService;
	/// <summary>
	/// While false, ReleaseSlot sends nothing. It is cleared on disconnect, kick, lost connection
	/// and leaving.
	/// </summary>
	private bool _isActive = true;
	/// <summary>
	/// Free instance ids: filled on level load, taken on spawn and returned on release.
	/// </summary>
	private Svelto.DataStructures.FasterList<int> _availableInstanceIds = new Svelto.DataStructures.FasterList<int>();
	/// <summary>
	/// Maps each occupied instance id to the owner id of the machine built there; release requests
	/// are labelled with this owner.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, string> _pendingLobbySyncInformation = new System.Collections.Generic.Dictionary<int, string>();

	/* Methods */
	void IDependencyInjectable.OnDependenciesInjected() {
		ServiceSlots.AddMachineDestroyedListener( this._OnMachineDestroyed );
		SlotEvents.AddLevelHandler( this._OnLevelLoaded );
		// Calling _LeaveWorld here only creates the iterator. Its body, including closing the
		// service host assigned below, runs only when the world-switch handler enumerates it.
		WorldEvents.OnWorldIsSwitching.Add( _LeaveWorld() );
		_serviceHost = EntityFactory.Create();
		_serviceHost.AddDisconnectedHandler( this._OnDisconnected );

		( (IMessageListener)_serviceHost ).Subscribe<MachineSpawnMessage, MachineSpawnData>( ( MachineSpawnData spawnData ) => {
			// With no free id, the spawn is logged locally and remotely and the machine is not
			// built.
			if( _availableInstanceIds.Count > 0 ) {
				// A new Random seeded with the current millisecond (0–999) is made for each spawn.
				// The chosen id is removed, so no two live machines share an instance.
				var randomIndex = new System.Random( System.DateTime.Now.Millisecond );
				var indexOfChosenServer = randomIndex.Next( 0, _availableInstanceIds.Count );
				var chosenServerId = _availableInstanceIds[ indexOfChosenServer ];
				_availableInstanceIds.UnorderredRemoveAt( indexOfChosenServer );

				// Recorded before building so that a later release or destruction can find the
				// owner.
				_pendingLobbySyncInformation[ chosenServerId ] = spawnData.OwnerId;

				SlotService.BuildMachine( spawnData.MachineData, spawnData.ColorData, spawnData.OwnerId, spawnData.OwnerName, chosenServerId );
			} else {
				Utility.Console.LogError( StringResolver.ResolveString( 1518502671 ) );

				RemoteLogger.LogErrorCached( StringResolver.ResolveString( 1518502671 ), string.Empty, null, null );
			}
		} );
		( (IMessageListener)_serviceHost ).Subscribe<ConnectionLostMessage, string>( this._OnConnectionLost );
		( (IMessageListener)_serviceHost ).Subscribe<RandomSeedMessage, int>( this._OnRandomSeedReceived );
		( (IMessageListener)_serviceHost ).Subscribe<KickedMessage, string>( ( string message ) => {
			// Destruction handling is dropped before the error shows, so destroyed machines no
			// longer send release requests.
			ServiceSlots.RemoveMachineDestroyedListener( this._OnMachineDestroyed );
			_isActive = false;
			_ShowErrorAndLeave( StringResolver.ResolveString( 1518502764 ), StringResolver.ResolveString( 1518502720 ) );
		} );
	}

	/// <summary>
	/// Undoes the destruction and level subscriptions made on injection.
	/// </summary>
	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
		ServiceSlots.RemoveMachineDestroyedListener( this._OnMachineDestroyed );
		SlotEvents.RemoveLevelHandler( this._OnLevelLoaded );
	}

	[Svelto.IoC.Inject]
	internal MachineSpawner2 SlotService {
		get { return _slotService; }
		set { _slotService = value; }
	}

	[Svelto.IoC.Inject]
	internal IFactoryRegistry RequestFactory {
		private get { return _requestFactory; }
		set { _requestFactory = value; }
	}

	[Svelto.IoC.Inject]
	internal CubeDamageEvents ServiceSlots {
		private get { return _serviceSlots; }
		set { _serviceSlots = value; }
	}

	[Svelto.IoC.Inject]
	internal ITargetRegistry TeamLookup {
		private get { return _teamLookup; }
		set { _teamLookup = value; }
	}

	[Svelto.IoC.Inject]
	internal MachineSpawner SlotEvents {
		private get { return _slotEvents; }
		set { _slotEvents = value; }
	}

	[Svelto.IoC.Inject]
	internal GameModeProvider WorldEvents {
		private get { return _worldEvents; }
		set { _worldEvents = value; }
	}

	[Svelto.IoC.Inject]
	internal ServiceHostFactory EntityFactory {
		private get { return _entityFactory; }
		set { _entityFactory = value; }
	}

	[Svelto.IoC.Inject]
	internal CommandBuilder CommandFactory {
		private get { return _commandFactory; }
		set { _commandFactory = value; }
	}

	[Svelto.IoC.Inject]
	internal IGuiNavigator ShortcutService {
		private get { return _shortcutService; }
		set { _shortcutService = value; }
	}

	[Svelto.IoC.Inject]
	internal RandomSource RandomService {
		private get { return _randomService; }
		set { _randomService = value; }
	}

	private void _OnRandomSeedReceived( int seed ) {
		RandomService.SetSeed( (uint)seed );
	}

	/// <summary>
	/// Zeroing pending releases and marking the leave as done keeps _LeaveWorld from waiting on
	/// replies. _disconnected makes it skip the leave request entirely.
	/// </summary>
	private void _OnDisconnected() {
		ServiceSlots.RemoveMachineDestroyedListener( this._OnMachineDestroyed );
		_disconnected = true;
		_isActive = false;
		_pendingReleaseRequests = 0;
		_leaveRequestDone = true;
		_ShowErrorAndLeave( StringResolver.ResolveString( 1518502764 ), StringResolver.ResolveString( 1518549276 ) );
	}

	private void _OnConnectionLost( string message ) {
		ServiceSlots.RemoveMachineDestroyedListener( this._OnMachineDestroyed );
		_isActive = false;
		_ShowErrorAndLeave( StringResolver.ResolveString( 1518502764 ), StringResolver.ResolveString( 1518502703 ) );
	}

	/// <summary>
	/// The error window's button builds and runs a bonus flush command; keyboard shortcuts are
	/// switched to no-input mode.
	/// </summary>
	private void _ShowErrorAndLeave( string title, string body ) {
		GenericErrorData errorData = new GenericErrorData( Localization.Get( title ),
			Localization.Get( body ),
			Localization.Get( StringResolver.ResolveString( 1518579344 ) ),
			() =>
			{
				var flushCommand = CommandFactory.Build<SendBonusFlushCommand>();
				flushCommand.Execute();
			} );

		ErrorWindow.ShowErrorWindow( errorData, null, true );

		//a shortcutmode is used do disable shortcut buttons
		ShortcutService.SetShortCutMode( ShortCutMode.NoKeyboardInputAllowed );
	}

	/// <summary>
	/// Acts only while active. The id must be occupied, or the dictionary lookup throws
	/// KeyNotFoundException. It sends a release labelled false and frees the id at once, without
	/// waiting for the reply.
	/// </summary>
	public void ReleaseSlot( int instanceId ) {
		if( _isActive ) {
			var ownerId = _pendingLobbySyncInformation[ instanceId ];

			_pendingReleaseRequests++;

			var request = ( (Svelto.ServiceLayer.IServiceRequestFactory)RequestFactory ).Create<IOperationRequest>();
			request.Inject( new LabelInfo( ownerId, false ) );
			request.SetAnswer( new Svelto.ServiceLayer.ServiceAnswer( this._OnReleaseSucceeded, this._OnReleaseFailed ) ).Execute();

			_pendingLobbySyncInformation.Remove( instanceId );
			_availableInstanceIds.Add( instanceId );
		}
	}

	/// <summary>
	/// Same release as ReleaseSlot, but labelled true and only for machines that are not registered
	/// player participants. It does not check _isActive; it stops when this listener is removed.
	/// </summary>
	private void _OnMachineDestroyed( int instanceId, int destroyerId ) {
		if( !TeamLookup.HasParticipantID( TargetType.Player, instanceId ) ) {
			var ownerId = _pendingLobbySyncInformation[ instanceId ];

			_pendingReleaseRequests++;

			var request = ( (Svelto.ServiceLayer.IServiceRequestFactory)RequestFactory ).Create<IOperationRequest>();
			request.Inject( new LabelInfo( ownerId, true ) );
			request.SetAnswer( new Svelto.ServiceLayer.ServiceAnswer( this._OnReleaseSucceeded, this._OnReleaseFailed ) ).Execute();

			_pendingLobbySyncInformation.Remove( instanceId );
			_availableInstanceIds.Add( instanceId );
		}
	}

	/// <summary>
	/// Example: loading instance 7 frees 99 ids, 1–6 and 8–100. An instance id outside 1–100 frees
	/// all 100.
	/// </summary>
	private void _OnLevelLoaded( int instanceId ) {
		for( var serverIdIndex = 1; serverIdIndex <= 100; ++serverIdIndex ) {
			if( serverIdIndex != instanceId ) {
				_availableInstanceIds.Add( serverIdIndex );
			}
		}

		_RequestAccount();
	}

	private void _RequestAccount() {
		var accountRequest = ( (Svelto.ServiceLayer.IServiceRequestFactory)RequestFactory ).Create<IAccountRequest>();
		// Success does nothing; failure is handled as a lost connection.
		accountRequest.SetAnswer( new Svelto.ServiceLayer.ServiceAnswer( () => { }, ( Svelto.ServiceLayer.ServiceBehaviour serviceBehaviour ) => { _OnConnectionLost( string.Empty ); } ) ).Execute();
	}

	/// <summary>
	/// A failed release settles its pending count and also ends the session as a lost connection.
	/// </summary>
	private void _OnReleaseFailed( Svelto.ServiceLayer.ServiceBehaviour serviceBehaviour ) {
		_pendingReleaseRequests--;

		_OnConnectionLost( string.Empty );
	}

	private void _OnReleaseSucceeded() {
		_pendingReleaseRequests--;
	}

	private void _OnLeaveRequestFailed( Svelto.ServiceLayer.ServiceBehaviour serviceBehaviour ) {
		_leaveRequestDone = true;
		RemoteLogger.LogErrorCached( StringResolver.ResolveString( 1518502101 ), serviceBehaviour.exceptionThrown.Message, null, null );
	}

	/// <summary>
	/// Closes and drops the service host first. Unless disconnected, it then yields once per step
	/// until every release reply has arrived, sends the leave request and yields until it is
	/// answered. Success and failure both end the wait.
	/// </summary>
	private System.Collections.IEnumerator _LeaveWorld() {
		_isActive = false;
		ServiceSlots.RemoveMachineDestroyedListener( this._OnMachineDestroyed );
		_serviceHost.RemoveDisconnectedHandler( this._OnDisconnected );
		_serviceHost.Close();
		_serviceHost = null;

		// After a disconnect, the leave request is skipped and the iterator ends at once.
		if( _disconnected )
			yield break;

		while( _pendingReleaseRequests > 0 )
			yield return null;

		var leaveRequest = ( (Svelto.ServiceLayer.IServiceRequestFactory)RequestFactory ).Create<IPhotonRequest>();
		leaveRequest.SetAnswer( new Svelto.ServiceLayer.ServiceAnswer( () => { _leaveRequestDone = true; }, this._OnLeaveRequestFailed ) );
		leaveRequest.Execute();

		while( !_leaveRequestDone )
			yield return null;
	}
}
