using System;
using System.Collections;
using Svelto.Tasks.Internal;

namespace Svelto.Tasks
{
    public class SingleTask : IEnumerator
    {
        public SingleTask(IEnumerator enumerator)
        {
            Reuse(enumerator);
        }

        public event Action onComplete;

        public object Current
        {
            get { return _running == null ? null : _running.Current; }
        }

        public bool MoveNext()
        {
            if (_running == null)
            {
                return false;
            }

            if (_running.MoveNext())
            {
                return true;
            }

            _running = null;

            Action completed = onComplete;

            if (completed != null)
            {
                completed();
            }

            return false;
        }

        public void Reset()
        {
            throw new NotSupportedException("A single task cannot be rewound");
        }

        internal void Reuse(IEnumerator enumerator)
        {
            if (enumerator == null)
            {
                throw new ArgumentNullException("enumerator");
            }

            _running = new NestedEnumerator(enumerator);
        }

        NestedEnumerator _running;
    }
}
