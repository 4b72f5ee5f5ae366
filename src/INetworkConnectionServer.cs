/// <summary>
/// Contract to start a server on a port with a connection cap, then stop it.
/// </summary>
public interface INetworkConnectionServer
{
	//-- Methods
	void StartServer(int Port, int MaxConnections, bool isInitialisationHost);
	void StopServer();
}
