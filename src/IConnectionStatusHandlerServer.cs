/// <summary>
/// Server callbacks for a player connecting or disconnecting, identified by an integer id.
/// </summary>
public interface IConnectionStatusHandlerServer
{
    void OnPlayerConnected(int playerId);
    void OnPlayerDisconnected(int playerId);
}
