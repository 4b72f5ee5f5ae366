using System;
using System.Collections;
using Svelto.DataStructures;
using Svelto.Tasks.Internal;

namespace Svelto.Tasks
{
    public class ParallelTaskCollection : IEnumerator
    {
        public object Current
        {
            get { return null; }
        }

        public void Add(IEnumerator enumerator)
        {
            if (enumerator == null)
            {
                throw new ArgumentNullException("enumerator");
            }

            _running.Add(new NestedEnumerator(enumerator));
        }

        public bool MoveNext()
        {
            int index = 0;

            while (index < _running.Count)
            {
                if (_running[index].MoveNext())
                {
                    index++;
                }
                else
                {
                    _running.UnorderredRemoveAt(index);
                }
            }

            return _running.Count > 0;
        }

        public void Reset()
        {
            throw new NotSupportedException("A task collection cannot be rewound");
        }

        readonly FasterList<NestedEnumerator> _running = new FasterList<NestedEnumerator>();
    }
}
