using System;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class LruCache<TKey, TValue>
    {
        public LruCache(int capacity)
        {
            if (capacity <= 0)
            {
                throw new ArgumentOutOfRangeException("capacity");
            }

            _capacity = capacity;
        }

        public void Add(TKey key, TValue value)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;

            if (_nodes.TryGetValue(key, out node))
            {
                _order.Remove(node);
            }
            else if (_nodes.Count >= _capacity)
            {
                LinkedListNode<KeyValuePair<TKey, TValue>> leastRecentlyUsed = _order.Last;
                _order.RemoveLast();
                _nodes.Remove(leastRecentlyUsed.Value.Key);
            }

            node = _order.AddFirst(new KeyValuePair<TKey, TValue>(key, value));
            _nodes[key] = node;
        }

        readonly int _capacity;
        readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> _nodes = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
        readonly LinkedList<KeyValuePair<TKey, TValue>> _order = new LinkedList<KeyValuePair<TKey, TValue>>();
    }
}
