using System.Collections;
using System.Collections.Generic;

namespace Svelto.Tasks.Internal
{
    internal sealed class NestedEnumerator
    {
        internal NestedEnumerator(IEnumerator root)
        {
            _stack.Push(root);
        }

        internal object Current
        {
            get { return _current; }
        }

        internal bool MoveNext()
        {
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();

                if (top.MoveNext() == false)
                {
                    _stack.Pop();
                    continue;
                }

                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;

                if (nested == null)
                {
                    IAbstractTask task = yielded as IAbstractTask;

                    if (task != null)
                    {
                        nested = new AsyncTask(task);
                    }
                }

                if (nested != null)
                {
                    _stack.Push(nested);
                    continue;
                }

                _current = yielded;
                return true;
            }

            _current = null;
            return false;
        }

        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _current;
    }
}
