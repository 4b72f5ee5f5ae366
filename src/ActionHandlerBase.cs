/*
 * Holds one two-argument callback; Dispatch forwards both arguments to it, so SetHandler must run
 * first.
 */
using System;

abstract class ActionHandlerBase<T0, T1> : EngineBase
{
    Action<T0, T1> handler;

    protected ActionHandlerBase()
    {
    }

    public void SetHandler(Action<T0, T1> action)
    {
        handler = action;
    }

    protected void Dispatch(T0 first, T1 second)
    {
        handler(first, second);
    }
}
