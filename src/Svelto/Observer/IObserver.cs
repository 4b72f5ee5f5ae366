/*
 * Observer contracts that add and remove callbacks and unsubscribe. They come in a parameterless
 * form and in a form whose ObserverAction gets the watched value by ref.
 */
using System;

namespace Svelto.Observer
{
    public interface IObserver
    {
        void AddAction(Action action);
        void RemoveAction(Action action);
        void Unsubscribe();
    }

    public interface IObserver<WatchingType>
    {
        void AddAction(ObserverAction<WatchingType> action);
        void RemoveAction(ObserverAction<WatchingType> action);
        void Unsubscribe();
    }
}
