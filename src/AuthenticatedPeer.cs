/// <summary>
/// Runs a TCP Photon client that adds an anti-cheat handshake before the character login and stores
/// a session id sent by the server. On a login request with the Antifier flag unset, it sends
/// operation 37 with the anti-cheat user token and sets the flag. A successful operation 37 reply
/// then calls the base login directly. An event with code 2 stores parameter 3 as the shared user's
/// SessionId, and the cookie carries that id and the token. Starting a connection clears the flag,
/// so every new connection repeats the handshake.
/// </summary>
internal sealed class AuthenticatedPeer : PhotonBaseClient {
	/* Constructors */
	public AuthenticatedPeer() : base( ExitGames.Client.Photon.ConnectionProtocol.Tcp, true ) {}

	/* Properties */
	protected override string _charLoginRequirementsFailedErrorMessage => StringResolver.ResolveString( 1518579134 );

	protected override string _loginCharacterFailedErrorMessage => StringResolver.ResolveString( 1518560225 );

	protected override string _loginName => StringResolver.ResolveString( 1518560192 );

	protected override string _connectionFailedErrorMessage => StringResolver.ResolveString( 1518577823 );

	protected override int _DisconnectTimeout_InMilliseconds => 50;

	protected override int _charLoadTimeOut_InMilliseconds => 200;

	protected override int _OperationTimeoutTime_InMilliseconds => 30000;

	protected override int _loginRetryDelay_InMilliseconds => 200;

	protected override int _loginTimeoutCount => 3;

	protected override float _loginTimeoutTime_InSeconds => 1;

	protected override byte _maxResendsBeforeDisconnect => 0;

	/* Methods */
	public SmartWeakEvent.FastSmartWeakEvent<System.EventHandler> GetConnectedEvent() => base.GetStateEvent();

	public SmartWeakEvent.FastSmartWeakEvent<System.EventHandler> GetDisconnectedEvent() => base.GetDisconnectEvent();

	private byte _EncryptionExchangeType() => 2;

	private byte _SessionIdParameterCode() => 3;

	/* Overridden properties */
	protected override byte _loginOperationCode => 50;

	protected override int _loginTimeout_InMilliseconds => 10000;

	/* Overridden methods */
	public override void OnEvent( ExitGames.Client.Photon.EventData eventdata ) {
		// Code 2 events are handled here and never reach the base handler. Parameter 3 is cast to
		// string, so a value of any other type throws InvalidCastException.
		if( eventdata.Code == _EncryptionExchangeType() ) {
			Authentication.User.Instance().SessionId = (string)eventdata.Parameters[_SessionIdParameterCode()];

			return;
		}

		base.OnEvent( eventdata );
	}

	public override void OnOperationResponse( ExitGames.Client.Photon.OperationResponse operationResponse ) {
		// The base class login is called directly, so this class's override and its Antifier check
		// are skipped. The response then goes on to the checks below, and return code 0 ends up in
		// base.OnOperationResponse.
		if( operationResponse.OperationCode == 37 && operationResponse.ReturnCode == 0 ) {
			base._LoginWithCharacter();
		}

		// Return codes 10, 12 and 11 each fail the connection with their own exception and are not
		// passed to the base handler. Code 12 carries the server's debug message.
		if( operationResponse.ReturnCode == 10 ) {
			_ConnectFailed( new System.Exception( StringResolver.ResolveString( 1518560184 ) ) );
		} else if( operationResponse.ReturnCode == 12 ) {
			_ConnectFailed( new EACException( operationResponse.DebugMessage ) );
		} else if( operationResponse.ReturnCode == 11 ) {
			_ConnectFailed( new UserSuspendedException( StringTableBase<StringTable>.Instance.GetString( StringResolver.ResolveString( 1518573286 ) ) ) );
		} else
			base.OnOperationResponse( operationResponse );
	}

	protected override void _StartConnection() {
		Antifier.GetInstance().SetConnected( false );

		base._StartConnection();
	}

	/// <summary>
	/// The flag is set only after _SendRequest returns true. A false result throws with the login
	/// name appended and leaves the flag unset. The real character login happens later, when the
	/// operation 37 reply arrives.
	/// </summary>
	protected override void _LoginWithCharacter() {
		if( !Antifier.GetInstance().IsConnected() ) {
			var userToken = EasyAntiCheatClient.GetUserToken();

			var encryptionRequest = new ExitGames.Client.Photon.OperationRequest() { OperationCode = 37, Parameters = new System.Collections.Generic.Dictionary<byte, object>() { { 64, userToken } }, };

			var result = _SendRequest( encryptionRequest, false );
			if( !result )
				throw new System.Exception( StringResolver.ResolveString( 1518578180 ) + _loginName );

			Antifier.GetInstance().SetConnected( true );
		} else
			base._LoginWithCharacter();
	}

	/// <summary>
	/// Appends two fields to the base cookie, each after the same resolved separator: the session
	/// id, which adds nothing if null because string concatenation treats null as empty, and the
	/// Base64 user token.
	/// </summary>
	protected override string _cookieString() {
		string userTokenString = System.Convert.ToBase64String( EasyAntiCheatClient.GetUserToken() );

		return base._cookieString() + StringResolver.ResolveString( 1518579841 ) + Authentication.User.Instance().SessionId + StringResolver.ResolveString( 1518579841 ) + userTokenString;
	}

	protected override void _DisconnectWithError() {
		Utility.Console.Log( StringResolver.ResolveString( 1518560071 ) );

		base._DisconnectWithError();
	}
}
