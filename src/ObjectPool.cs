using System;
using System.Collections.Generic;

public class ObjectPool<T> where T : class
{
    readonly Dictionary<int, Stack<T>> _poolsById = new Dictionary<int, Stack<T>>();
    readonly Dictionary<string, Stack<T>> _poolsByName = new Dictionary<string, Stack<T>>();

    public T Use(int poolId, Func<T> onFirstUse)
    {
        return Take(PoolFor(_poolsById, poolId), onFirstUse);
    }

    public T Use(string poolName, Func<T> onFirstUse)
    {
        return Take(PoolFor(_poolsByName, poolName), onFirstUse);
    }

    public void Preallocate(int poolId, int count, Func<T> onFirstUse)
    {
        Fill(PoolFor(_poolsById, poolId), count, onFirstUse);
    }

    public void Preallocate(string poolName, int count, Func<T> onFirstUse)
    {
        Fill(PoolFor(_poolsByName, poolName), count, onFirstUse);
    }

    public virtual void Recycle(T item, int poolId)
    {
        PoolFor(_poolsById, poolId).Push(item);
    }

    public virtual void Recycle(T item, string poolName)
    {
        PoolFor(_poolsByName, poolName).Push(item);
    }

    static Stack<T> PoolFor<K>(Dictionary<K, Stack<T>> pools, K key)
    {
        Stack<T> pool;
        if (pools.TryGetValue(key, out pool) == false)
        {
            pool = new Stack<T>();
            pools.Add(key, pool);
        }
        return pool;
    }

    static T Take(Stack<T> pool, Func<T> onFirstUse)
    {
        while (pool.Count > 0)
        {
            T item = pool.Pop();
            if (item != null)
            {
                return item;
            }
        }
        return onFirstUse();
    }

    static void Fill(Stack<T> pool, int count, Func<T> onFirstUse)
    {
        for (int i = 0; i < count; i++)
        {
            pool.Push(onFirstUse());
        }
    }
}
