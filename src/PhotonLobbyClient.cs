/*
 * Lobby client built on PhotonBaseClient over TCP. It supplies fixed messages, timeouts and a
 * login operation code through overridden properties, turns return code 10 into a connection
 * failure, and logs in by joining or creating a room named from the login name.
 */
using System;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

#pragma warning disable 1591

internal sealed class PhotonLobbyClient : PhotonBaseClient
{
    public PhotonLobbyClient() : base(ConnectionProtocol.Tcp, true) { }
    
    #region Overrides
    
    protected override string _charLoginRequirementsFailedErrorMessage { get { return StringResolver.ResolveString(1518579013); } }
    protected override string _loginCharacterFailedErrorMessage { get { return StringResolver.ResolveString(1518516782); } }
    protected override string _loginName { get { return StringResolver.ResolveString(1518516750); } }
    protected override string _connectionFailedErrorMessage { get { return StringResolver.ResolveString(1518577823); } }
    /// <summary>
    /// Timeouts are in milliseconds: 50 for disconnect, 200 for character load, 30000 per operation
    /// and 10000 for login.
    /// </summary>
    protected override int _DisconnectTimeout_InMilliseconds { get { return 50; } }
    protected override int _charLoadTimeOut_InMilliseconds { get { return 200; } }
    protected override int _OperationTimeoutTime_InMilliseconds { get { return 30000; } }
    protected override int _loginRetryDelay_InMilliseconds { get { return 200; } }
    /// <summary>
    /// Allows one login timeout of 1 second, and with zero resends the client does not resend
    /// before disconnecting.
    /// </summary>
    protected override int _loginTimeoutCount { get { return 1; } }
    protected override float _loginTimeoutTime_InSeconds { get { return 1f; } }
    protected override byte _maxResendsBeforeDisconnect { get { return 0; } }
    protected override byte _loginOperationCode { get { return 50; } }
    protected override int _loginTimeout_InMilliseconds { get { return 10000; } }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // Code 10 fails the connection with its own message and does not reach base handling;
        // every other code goes to the base class.
        if (operationResponse.ReturnCode == 10)
        {
            
            this._ConnectFailed(new Exception(StringResolver.ResolveString(1518560184)));
            return;
        }
        
        base.OnOperationResponse(operationResponse);
    }

    #endregion

    protected override void _LoginWithCharacter()
    {
        Utility.Console.Log(StringResolver.ResolveString(1518517223));
        RoomOptions roomOptions = new RoomOptions();
        // The room name is _loginName plus a resolved suffix; the success message is logged only
        // when OpJoinOrCreateRoom returns true, and false logs nothing.
        if (this.OpJoinOrCreateRoom(_loginName + StringResolver.ResolveString(1518517167), 0, roomOptions))
        {
            Utility.Console.Log(StringResolver.ResolveString(1518517145));
        }
    }
}

#pragma warning restore 1591
