/*
 * Observable contracts: a parameterless event with Dispatch, and a generic form that dispatches a
 * value by ref through ObserverAction.
 */
using System;

namespace Svelto.Observer
{
    public interface IObservable
    {
        event Action Notify;
        void Dispatch();
    }

    public interface IObservable<DispatchType>
    {
        event ObserverAction<DispatchType> Notify;
        void Dispatch(ref DispatchType parameter);
    }
}
