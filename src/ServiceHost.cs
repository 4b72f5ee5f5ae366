/*
 * Service host that relays the peer's connection events. Connecting runs the start callbacks, and
 * disconnecting runs the stop callbacks and then the disconnected handlers. Close unsubscribes
 * from the peer, drops every callback, and shuts down.
 */
using System;

internal sealed class ServiceHost : ServiceHostBase, IMessageListener, IResponseListener, IServiceHost
{
	private readonly AuthenticatedPeer _peer;
	private Action _onStart;
	private Action _onStop;
	private Action _onDisconnected;

	public ServiceHost(ServiceHostContext context) : base(context, PhotonRequestQueue.GetInstance().GetDispatcher())
	{
		_peer = PhotonRequestQueue.GetInstance().GetDispatcher() as AuthenticatedPeer;
		// Events are wired only when the shared dispatcher is an AuthenticatedPeer; otherwise none
		// of these callbacks fire.
		if (_peer != null)
		{
			_peer.GetConnectedEvent().Add(OnPeerConnected);
			_peer.GetDisconnectedEvent().Add(OnPeerDisconnected);
		}
	}

	internal void AddStartCallback(Action callback)
	{
		RegisterStartCallback(callback);
	}

	internal void AddStopCallback(Action callback)
	{
		RegisterStopCallback(callback);
	}

	public void AddDisconnectedHandler(Action handler)
	{
		_onDisconnected += handler;
	}

	public void RemoveDisconnectedHandler(Action handler)
	{
		_onDisconnected -= handler;
	}

	public void Close()
	{
		if (_peer != null)
		{
			_peer.GetConnectedEvent().Remove(OnPeerConnected);
			_peer.GetDisconnectedEvent().Remove(OnPeerDisconnected);
		}
		// Clearing the delegates after unsubscribing releases every callback registered before
		// Close.
		_onStart = null;
		_onStop = null;
		_onDisconnected = null;
		Shutdown();
	}

	private void RegisterStartCallback(Action callback)
	{
		_onStart += callback;
	}

	private void RegisterStopCallback(Action callback)
	{
		_onStop += callback;
	}

	private void OnPeerConnected(object sender, EventArgs e)
	{
		if (_onStart != null)
		{
			_onStart();
		}
	}

	private void OnPeerDisconnected(object sender, EventArgs e)
	{
		// Stop callbacks run before the disconnected handlers.
		if (_onStop != null)
		{
			_onStop();
		}
		if (_onDisconnected != null)
		{
			_onDisconnected();
		}
	}
}
