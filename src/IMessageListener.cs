using System;

internal interface IMessageListener
{
    THandler Subscribe<THandler, TData>(Action<TData> callback) where THandler : IEventHandler<TData>;
}
