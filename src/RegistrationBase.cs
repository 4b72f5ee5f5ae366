using System;
using System.Collections.Generic;

internal abstract class RegistrationBase : IRegistrationInstaller
{
    private readonly Dictionary<Type, Func<IEventReceiver>> _factories = new Dictionary<Type, Func<IEventReceiver>>();

    protected void Register<TContract, TImplementation>() where TImplementation : class, TContract, IEventReceiver, new()
    {
        _factories[typeof(TContract)] = () => new TImplementation();
    }

    protected void Register<TContract, TImplementation, TArg>() where TContract : IEventHandler<TArg> where TImplementation : class, TContract, new()
    {
        _factories[typeof(TContract)] = () => new TImplementation();
    }

    public Handler Register<Handler, CallBackArg>(Action<CallBackArg> callback) where Handler : IEventHandler<CallBackArg>
    {
        Handler handler = Create<Handler>();
        handler.OnResponse(callback);
        return handler;
    }

    public Handler Register<Handler, CallBackArg>(Action<CallBackArg> callback, Action<Exception> onError) where Handler : IEventHandler<CallBackArg>
    {
        Handler handler = Create<Handler>();
        handler.OnResponse(delegate(CallBackArg arg)
        {
            try
            {
                callback(arg);
            }
            catch (Exception e)
            {
                onError(e);
            }
        });
        return handler;
    }

    public Handler Register<Handler, CallBackArg1, CallbackArg2>(Action<CallBackArg1, CallbackArg2> callback) where Handler : ICallbackSource<CallBackArg1, CallbackArg2>
    {
        Handler handler = Create<Handler>();
        handler.SetCallBack(callback);
        return handler;
    }

    public Handler Register<Handler>(Action callback) where Handler : ICompletionNotifier
    {
        Handler handler = Create<Handler>();
        handler.SubscribeOnFinished(callback);
        return handler;
    }

    private THandler Create<THandler>()
    {
        Func<IEventReceiver> factory;
        if (!_factories.TryGetValue(typeof(THandler), out factory))
        {
            throw new InvalidOperationException("No handler registered for " + typeof(THandler).Name);
        }
        return (THandler)factory();
    }
}
