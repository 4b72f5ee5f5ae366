/*
 * Passes Bolt's disconnect and connect-failure callbacks on to the assigned connection status
 * handler.
 */
using Bolt;
using UdpKit;

public sealed class NetworkConnectionEventHandlerBoltClient : GlobalEventListener
{
	public IConnectionStatusHandlerClient connectionStatusHandler { private get; set; }

	public override void Disconnected(BoltConnection connection)
	{
		this.connectionStatusHandler.OnDisconnected();
	}

	public override void ConnectFailed(UdpEndPoint endpoint, IProtocolToken token)
	{
		// Bolt supplies no reason text for this callback, so an empty message is passed.
		this.connectionStatusHandler.OnConnectionFailed(string.Empty);
	}
}
