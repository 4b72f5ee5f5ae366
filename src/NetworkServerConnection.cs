/*
 * Starts and stops a Bolt server and relays connection changes. Each of the four methods
 * broadcasts a NetworkEvent on the main dispatcher. A connecting player is also reported to the
 * room dispatcher, with its ID wrapped in a ByteValueSerializer. StartServer hands only the port
 * to BoltLauncher.
 */
using Bolt;
using System;
using Svelto.ServiceLayer;
using UdpKit;


internal sealed class NetworkServerConnection : IConnectionStatusHandlerServer, INetworkConnectionServer
{
	private NetworkEventDispatcher2 dispatcher;

	private NetworkEventDispatcher3 roomDispatcher;

	public NetworkServerConnection(NetworkEventDispatcher2 dispatcher, NetworkEventDispatcher3 roomDispatcher)
	{
		this.dispatcher = dispatcher;
		this.roomDispatcher = roomDispatcher;
	}

	public void StartServer(int maxConnections, int port, bool useNat)
	{
		Utility.Console.Log(StringResolver.ResolveString(1518543670));
		BoltLauncher.StartServer(port);
		this.dispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnServerStarted);
	}

	public void StopServer()
	{
		Utility.Console.Log(StringResolver.ResolveString(1518543660));
		BoltLauncher.Shutdown();
		this.dispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnServerStopped);
	}

	public void OnPlayerConnected(int playerId)
	{
		this.dispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnPlayerConnectedToServer);
		// The room dispatcher gets the player ID both as a plain int and serialised.
		this.roomDispatcher.OnPlayerIndexChanged(NetworkEvents.NetworkEvent.OnConnectedToRoom, playerId, new ByteValueSerializer(playerId));
	}

	public void OnPlayerDisconnected(int playerId)
	{
		this.dispatcher.Broadcast<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnPlayerDisconnectedFromServer, new object[]
		{
			new IntEventArgs(playerId)
		});
	}
}
