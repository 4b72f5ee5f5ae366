using System;
using System.Collections;
using Svelto.DataStructures;
using Svelto.Tasks.Internal;

namespace Svelto.Tasks
{
    public class SerialTaskCollection : IEnumerator
    {
        public object Current
        {
            get { return _running == null ? null : _running.Current; }
        }

        public void Add(IEnumerator enumerator)
        {
            if (enumerator == null)
            {
                throw new ArgumentNullException("enumerator");
            }

            _tasks.Add(enumerator);
        }

        public void Add(IAbstractTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            _tasks.Add(new AsyncTask(task));
        }

        public bool MoveNext()
        {
            while (_index < _tasks.Count)
            {
                if (_running == null)
                {
                    _running = new NestedEnumerator(_tasks[_index]);
                }

                if (_running.MoveNext())
                {
                    return true;
                }

                _running = null;
                _index++;
            }

            return false;
        }

        public void Reset()
        {
            throw new NotSupportedException("A task collection cannot be rewound");
        }

        internal void Clear()
        {
            _tasks.Clear();
            _running = null;
            _index = 0;
        }

        readonly FasterList<IEnumerator> _tasks = new FasterList<IEnumerator>();
        NestedEnumerator _running;
        int _index;
    }
}
