using System;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

#pragma warning disable 1591

internal sealed class PhotonLobbyClient : PhotonBaseClient
{
    public PhotonLobbyClient() : base(ConnectionProtocol.Tcp, true) { }
    
    #region Overrides
    
    protected override string AppVersion() { return StringResolver.ResolveString(1518579013); }
    protected override string ServerAddress() { return StringResolver.ResolveString(1518516782); }
    protected override string ServerPath() { return StringResolver.ResolveString(1518516750); }
    protected override string ApplicationName() { return StringResolver.ResolveString(1518577823); }
    protected override int MaxPlayersPerRoom() { return 50; }
    protected override int PingIntervalMs() { return 200; }
    protected override int DisconnectTimeout() { return 30000; }
    protected override int UpdateIntervalMs() { return 200; }
    protected override int MaxRetries() { return 1; }
    protected override float TimeScale() { return 1f; }
    protected override byte DefaultChannel() { return 0; }
    protected override byte ChannelCount() { return 50; }
    protected override int MessageBufferSize() { return 10000; }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == 10)
        {
            
            this.HandleException(new Exception(StringResolver.ResolveString(1518560184)));
            return;
        }
        
        base.OnOperationResponse(operationResponse);
    }

    #endregion

    protected override void JoinOrCreateDefaultRoom()
    {
        Utility.Console.Log(StringResolver.ResolveString(1518517223));
        RoomOptions roomOptions = new RoomOptions();
        if (this.OpJoinOrCreateRoom(AppName() + StringResolver.ResolveString(1518517167), 0, roomOptions))
        {
            Utility.Console.Log(StringResolver.ResolveString(1518517145));
        }
    }
}

#pragma warning restore 1591
