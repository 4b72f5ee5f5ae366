using System;

namespace Svelto.Observer.IntraNamespace
{
    public class Observer<DispatchType> : IObserver<DispatchType>
    {
        public Observer(Observable<DispatchType> observable)
        {
            if (observable == null)
            {
                throw new ArgumentNullException("observable");
            }

            _observable = observable;
            _observable.Notify += OnObservableDispatched;
        }

        public void AddAction(ObserverAction<DispatchType> action)
        {
            _actions += action;
        }

        public void RemoveAction(ObserverAction<DispatchType> action)
        {
            _actions -= action;
        }

        public void Unsubscribe()
        {
            _actions = null;

            if (_observable != null)
            {
                _observable.Notify -= OnObservableDispatched;
                _observable = null;
            }
        }

        void OnObservableDispatched(ref DispatchType parameter)
        {
            ObserverAction<DispatchType> actions = _actions;

            if (actions != null)
            {
                actions(ref parameter);
            }
        }

        Observable<DispatchType> _observable;
        ObserverAction<DispatchType> _actions;
    }
}
