/// <summary>
/// Receives notices that an update has arrived, and can be disabled.
/// </summary>
public interface IDisconnectClientOnTimeOut
{
    void NotifyUpdateRecieved();
    void Disable();
}
