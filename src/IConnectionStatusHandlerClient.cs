/// <summary>
/// Client callbacks for a failed connection with a reason, a lost connection, and a disconnect.
/// </summary>
public interface IConnectionStatusHandlerClient
{
    void OnConnectionFailed(string reason);
    void OnConnectionLost();
    void OnDisconnected();
}
