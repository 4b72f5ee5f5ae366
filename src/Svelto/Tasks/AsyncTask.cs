using System;
using System.Collections;

namespace Svelto.Tasks
{
    public class AsyncTask : IEnumerator
    {
        public AsyncTask(IAbstractTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            _task = task;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            if (_started == false)
            {
                _started = true;

                ITask executable = _task as ITask;

                if (executable != null)
                {
                    executable.Execute();
                }
            }

            return _task.isDone == false;
        }

        public void Reset()
        {
            throw new NotSupportedException("An async task cannot be rewound");
        }

        readonly IAbstractTask _task;
        bool _started;
    }
}
