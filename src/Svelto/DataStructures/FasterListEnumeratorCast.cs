namespace Svelto.DataStructures
{
    public struct FasterListEnumeratorCast<T, U> where T : U
    {
        public FasterListEnumeratorCast(FasterList<U> list)
        {
            _list = list;
            _index = 0;
            _current = default(T);
        }

        public T Current
        {
            get { return _current; }
        }

        public bool MoveNext()
        {
            if (_index < _list.Count)
            {
                _current = (T)_list[_index++];
                return true;
            }

            _current = default(T);
            return false;
        }

        readonly FasterList<U> _list;
        int _index;
        T _current;
    }
}
