namespace Svelto.DataStructures
{
    public struct FasterReadOnlyListCast<T, U> where U : T
    {
        public static readonly FasterList<T> DefaultList = new FasterList<T>();

        public FasterReadOnlyListCast(FasterList<T> list)
        {
            _list = list;
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public U this[int index]
        {
            get { return (U)_list[index]; }
        }

        public FasterListEnumeratorCast<U, T> GetEnumerator()
        {
            return new FasterListEnumeratorCast<U, T>(_list);
        }

        readonly FasterList<T> _list;
    }
}
