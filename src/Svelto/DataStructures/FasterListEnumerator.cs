using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public struct FasterListEnumerator<T> : IEnumerator<T>
    {
        public FasterListEnumerator(T[] buffer, int size)
        {
            _buffer = buffer;
            _size = size;
            _index = 0;
            _current = default(T);
        }

        public T Current
        {
            get { return _current; }
        }

        object IEnumerator.Current
        {
            get { return _current; }
        }

        public bool MoveNext()
        {
            if (_index < _size)
            {
                _current = _buffer[_index++];
                return true;
            }

            _current = default(T);
            return false;
        }

        public void Reset()
        {
            _index = 0;
            _current = default(T);
        }

        public void Dispose()
        {
        }

        readonly T[] _buffer;
        readonly int _size;
        int _index;
        T _current;
    }
}
