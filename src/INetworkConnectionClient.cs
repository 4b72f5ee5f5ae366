/// <summary>
/// Contract to connect to a host by IP and port, then disconnect.
/// </summary>
public interface INetworkConnectionClient
{
	//-- Methods
	void Connect(string IP, int Port);
	void Disconnect();
}
