/*
 * Registers handlers for PlayMaker request types through the register callback it is given.
 */
using System;
using PlayMaker;

internal interface IRequestRegistrar
{
    void RegisterPlayMakerRequests(Action<Type, Action<IPlayMakerDataRequest>> register);
}
