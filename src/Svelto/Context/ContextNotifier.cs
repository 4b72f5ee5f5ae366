using System;
using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Context
{
    public class ContextNotifier : IContextNotifer
    {
        readonly List<IWaitForFrameworkInitialization> _toInitialize = new List<IWaitForFrameworkInitialization>();
        readonly List<IWaitForFrameworkDestruction> _toDestroy = new List<IWaitForFrameworkDestruction>();

        public void AddFrameworkInitializationListener(IWaitForFrameworkInitialization listener)
        {
            if (listener != null && !_toInitialize.Contains(listener))
            {
                _toInitialize.Add(listener);
            }
        }

        public void AddFrameworkDestructionListener(IWaitForFrameworkDestruction listener)
        {
            if (listener != null && !_toDestroy.Contains(listener))
            {
                _toDestroy.Add(listener);
            }
        }

        public void NotifyFrameworkInitialized()
        {
            for (int i = 0; i < _toInitialize.Count; i++)
            {
                try
                {
                    _toInitialize[i].OnFrameworkInitialized();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
            _toInitialize.Clear();
        }

        public void NotifyFrameworkDeinitialized()
        {
            for (int i = 0; i < _toDestroy.Count; i++)
            {
                try
                {
                    _toDestroy[i].OnFrameworkDestroyed();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
            _toDestroy.Clear();
        }
    }
}
