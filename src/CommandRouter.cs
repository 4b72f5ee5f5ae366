using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class CommandRouter : PhotonBaseClient
{
    private const string SocialServerKey = "SocialServer";
    private const byte AuthenticateOperationCode = 230;

    public CommandRouter() : base(ConnectionProtocol.Tcp, true)
    {
        PhotonPeer.RegisterType(typeof(Friend), (byte)SocialTypeCode.Friend, null, Friend.Deserialize);
    }

    protected override string _charLoginRequirementsFailedErrorMessage { get { return StringResolver.ResolveString(1518579013); } }
    protected override string _loginCharacterFailedErrorMessage { get { return StringResolver.ResolveString(1518516782); } }
    protected override string _loginName { get { return SocialServerKey; } }
    protected override string _connectionFailedErrorMessage { get { return StringResolver.ResolveString(1518577823); } }
    protected override int _DisconnectTimeout_InMilliseconds { get { return 10000; } }
    protected override int _charLoadTimeOut_InMilliseconds { get { return 10000; } }
    protected override int _OperationTimeoutTime_InMilliseconds { get { return 30000; } }
    protected override int _loginRetryDelay_InMilliseconds { get { return 1000; } }
    protected override int _loginTimeoutCount { get { return 3; } }
    protected override float _loginTimeoutTime_InSeconds { get { return 10f; } }
    protected override byte _maxResendsBeforeDisconnect { get { return 2; } }
    protected override byte _loginOperationCode { get { return AuthenticateOperationCode; } }
    protected override int _loginTimeout_InMilliseconds { get { return 20000; } }

    public override void OnEvent(EventData eventData)
    {
        SocialSession.DispatchEvent(eventData);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        bool loggedIn = operationResponse.OperationCode == AuthenticateOperationCode && operationResponse.ReturnCode == 0;
        base.OnOperationResponse(operationResponse);
        if (loggedIn)
        {
            SocialSession.SetConnected(true);
        }
    }
}
