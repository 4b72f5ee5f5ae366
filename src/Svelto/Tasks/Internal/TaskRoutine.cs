using System;
using System.Collections;

namespace Svelto.Tasks.Internal
{
    internal sealed class TaskRoutine : ITaskRoutine
    {
        internal TaskRoutine(IRunner runner)
        {
            _task = new PausableCoroutineTask(runner);
        }

        public ITaskRoutine SetEnumeratorProvider(Func<IEnumerator> enumeratorProvider)
        {
            _enumeratorProvider = enumeratorProvider;
            return this;
        }

        public ITaskRoutine Start(bool flag = true)
        {
            if (_enumeratorProvider == null)
            {
                throw new InvalidOperationException("The task routine has no enumerator provider");
            }

            return Start(_enumeratorProvider(), flag);
        }

        public ITaskRoutine Start(IEnumerator task, bool flag = true)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            _task.ReplaceTask(task, flag);
            return this;
        }

        public void Pause()
        {
            _task.Pause();
        }

        public void Resume()
        {
            _task.Resume();
        }

        public void Stop()
        {
            _task.Abort();
        }

        readonly PausableCoroutineTask _task;
        Func<IEnumerator> _enumeratorProvider;
    }
}
