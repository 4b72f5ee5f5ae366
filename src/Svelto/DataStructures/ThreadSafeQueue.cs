using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class ThreadSafeQueue<T>
    {
        public int Count
        {
            get
            {
                lock (_lock)
                {
                    return _queue.Count;
                }
            }
        }

        public void Enqueue(T item)
        {
            lock (_lock)
            {
                _queue.Enqueue(item);
            }
        }

        public List<T> DequeueAll()
        {
            lock (_lock)
            {
                List<T> items = new List<T>(_queue);
                _queue.Clear();
                return items;
            }
        }

        readonly Queue<T> _queue = new Queue<T>();
        readonly object _lock = new object();
    }
}
