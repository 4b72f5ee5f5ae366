/*
 * An event receiver that accepts one callback taking two typed arguments.
 */
using System;

internal interface ICallbackSource<T1, T2> : IEventReceiver
{
    void SetCallBack(Action<T1, T2> callback);
}
