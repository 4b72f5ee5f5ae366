using System;

namespace Svelto.DataStructures
{
    public class FasterList<T>
    {
        public FasterList()
        {
            _buffer = new T[MinSize];
        }

        public FasterList(int initialSize)
        {
            _buffer = new T[initialSize > MinSize ? initialSize : MinSize];
        }

        public FasterList(T[] collection)
        {
            _buffer = new T[collection.Length > MinSize ? collection.Length : MinSize];
            Array.Copy(collection, _buffer, collection.Length);
            _count = collection.Length;
        }

        public FasterList(FasterList<T> listCopy)
        {
            _buffer = new T[listCopy._count > MinSize ? listCopy._count : MinSize];
            Array.Copy(listCopy._buffer, _buffer, listCopy._count);
            _count = listCopy._count;
        }

        public int Count
        {
            get { return _count; }
        }

        public T this[int index]
        {
            get
            {
                CheckIndex(index);
                return _buffer[index];
            }
            set
            {
                CheckIndex(index);
                _buffer[index] = value;
            }
        }

        public void Add(T item)
        {
            if (_count == _buffer.Length)
            {
                AllocateMore(_count + 1);
            }

            _buffer[_count++] = item;
        }

        public void AddRange(T[] items)
        {
            AddRange(items, items.Length);
        }

        public void AddRange(FasterList<T> items)
        {
            AddRange(items._buffer, items._count);
        }

        public FasterReadOnlyList<T> AsReadOnly()
        {
            return new FasterReadOnlyList<T>(this);
        }

        public void Clear()
        {
            Array.Clear(_buffer, 0, _count);
            _count = 0;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public FasterListEnumerator<T> GetEnumerator()
        {
            return new FasterListEnumerator<T>(_buffer, _count);
        }

        public void Insert(int index, T item)
        {
            if (index < 0 || index > _count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (_count == _buffer.Length)
            {
                AllocateMore(_count + 1);
            }

            Array.Copy(_buffer, index, _buffer, index + 1, _count - index);
            _buffer[index] = item;
            _count++;
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);

            if (index < 0)
            {
                return false;
            }

            _count--;

            if (index < _count)
            {
                Array.Copy(_buffer, index + 1, _buffer, index, _count - index);
            }

            _buffer[_count] = default(T);
            return true;
        }

        public bool UnorderredRemove(T item)
        {
            int index = IndexOf(item);

            if (index < 0)
            {
                return false;
            }

            UnorderredRemoveAt(index);
            return true;
        }

        public void UnorderredRemoveAt(int index)
        {
            CheckIndex(index);

            _count--;
            _buffer[index] = _buffer[_count];
            _buffer[_count] = default(T);
        }

        public T[] ToArray()
        {
            T[] destination = new T[_count];
            Array.Copy(_buffer, destination, _count);
            return destination;
        }

        public T[] ToArrayFast()
        {
            return _buffer;
        }

        internal int IndexOf(T item)
        {
            return Array.IndexOf(_buffer, item, 0, _count);
        }

        internal void CopyTo(T[] array, int arrayIndex)
        {
            Array.Copy(_buffer, 0, array, arrayIndex, _count);
        }

        void AddRange(T[] items, int count)
        {
            if (count == 0)
            {
                return;
            }

            if (_count + count > _buffer.Length)
            {
                AllocateMore(_count + count);
            }

            Array.Copy(items, 0, _buffer, _count, count);
            _count += count;
        }

        void AllocateMore(int minimumSize)
        {
            int newSize = _buffer.Length * 2;

            if (newSize < minimumSize)
            {
                newSize = minimumSize;
            }

            Array.Resize(ref _buffer, newSize);
        }

        void CheckIndex(int index)
        {
            if ((uint)index >= (uint)_count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
        }

        const int MinSize = 4;

        T[] _buffer;
        int _count;
    }
}
