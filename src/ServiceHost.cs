using System;

internal sealed class ServiceHost : ServiceHostBase, IMessageListener, IResponseListener, IServiceHost
{
	public ServiceHost(ServiceHostContext context) : base(context, RequestHub.GetInstance().GetDispatcher())
	{
	}

	internal void AddStartCallback(Action callback)
	{
		RegisterStartCallback(callback);
	}

	internal void AddStopCallback(Action callback)
	{
		RegisterStopCallback(callback);
	}
}
