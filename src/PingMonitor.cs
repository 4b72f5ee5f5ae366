/*
 * Samples round-trip time to the Bolt server every ten seconds from the tick and hands each sample
 * to subscribed listeners with the server's address and port. It also keeps a running total and
 * count, which are reported as an average when the framework is destroyed. Adding and removing
 * listeners locks on the instance.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.Factories;

sealed class PingMonitor : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
	public PingMonitor()
	{
		this._lastPingUpdate = DateTime.UtcNow;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPingListener(Action<string, int, int> listener)
	{
		this._pingListeners += listener;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePingListener(Action<string, int, int> listener)
	{
		this._pingListeners -= listener;
	}
	public void OnFrameworkInitialized()
	{
		this.ObjectFactory.Build("NetworkPingMonitor");
	}
	public void OnFrameworkDestroyed()
	{
		if (this._pingCount > 0)
		{
			MachineSetup.ReportAveragePing(this.GetAveragePing());
		}
	}
	[Svelto.IoC.Inject]
	public IGameObjectFactory ObjectFactory
	{
		private get
		{
			return _objectFactory;
		}
		set
		{
			_objectFactory = (value);
		}
	}
	public void Tick(float deltaTime)
	{
		// Elapsed wall-clock time is used rather than deltaTime, so the interval holds at any
		// frame rate; the first sample comes about ten seconds after construction.
		if ((DateTime.UtcNow - this._lastPingUpdate).TotalSeconds > 10.0)
		{
			this.UpdatePings();
			this._lastPingUpdate = DateTime.UtcNow;
		}
	}
	void UpdatePings()
	{
		if (BoltNetwork.server != null)
		{
			// PingNetwork is in seconds, and the cast truncates the milliseconds, so 0.0456
			// becomes 45.
			int num = (int)(BoltNetwork.server.PingNetwork * 1000f);
			if (this._pingListeners != null)
			{
				this._pingListeners(BoltNetwork.server.RemoteEndPoint.Address.ToString(), (int)BoltNetwork.server.RemoteEndPoint.Port, num);
			}
			this._pingCount++;
			this._pingTotal += num;
		}
	}
	float GetAveragePing()
	{
		return (float)this._pingTotal / (float)this._pingCount;
	}
	DateTime _lastPingUpdate;
	int _pingTotal;
	int _pingCount;
	Action<string, int, int> _pingListeners;
	IGameObjectFactory _objectFactory;
}
