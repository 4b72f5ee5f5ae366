using System;
using Svelto.Observer;

namespace Simulation
{
    public sealed class BattleLeftEventObserver : IObserver
    {
        private IObservable _observable;
        private Action _actions;

        public BattleLeftEventObserver(IObservable observable)
        {
            if (observable == null)
            {
                throw new ArgumentNullException("observable");
            }

            _observable = observable;
            _observable.Notify += OnBattleLeft;
        }

        public void AddAction(Action action)
        {
            _actions += action;
        }

        public void RemoveAction(Action action)
        {
            _actions -= action;
        }

        public void Unsubscribe()
        {
            _actions = null;

            if (_observable != null)
            {
                _observable.Notify -= OnBattleLeft;
                _observable = null;
            }
        }

        private void OnBattleLeft()
        {
            Action actions = _actions;

            if (actions != null)
            {
                actions();
            }
        }
    }
}
