/*
 * Gives each registered object a sequential integer index starting at 0 and maps indices back to
 * objects by scanning. Indices are never removed or reused, so GetIndices stays in registration
 * order.
 */
using Svelto.ServiceLayer;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class ObjectIndexRegistry
{
    private int nextIndex;

    private Dictionary<object, int> indices = new Dictionary<object, int>();

    private List<int> indexList = new List<int>();

    public ObjectIndexRegistry()
    {
    }

    public void Register<T>(T a)
    {
        // A duplicate only logs an error; it is not re-added and uses up no index.
        if (this.indices.ContainsKey(a))
        {
            RemoteLogger.LogErrorCached(StringResolver.ResolveString(1518543419), string.Empty, null, null);
        }
        else
        {
            this.indices.Add(a, this.nextIndex);
            this.indexList.Add(this.nextIndex);
            this.nextIndex++;
            return;
        }
    }

    /// <summary>
    /// Returns -1 for an object that was never registered.
    /// </summary>
    public int IndexOf<T>(T a)
    {
        if (!this.indices.ContainsKey(a))
        {
            return -1;
        }
        else
        {
            return this.indices[a];
        }
    }

    public ReadOnlyCollection<int> GetIndices()
    {
        return this.indexList.AsReadOnly();
    }

    /// <summary>
    /// Linear scan over all entries; returns default(T) when no object has the index, and the cast
    /// throws InvalidCastException if the stored object is not a T.
    /// </summary>
    public T GetItem<T>(int a)
    {
        using (Dictionary<object, int>.Enumerator enumerator = this.indices.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<object, int> current = enumerator.Current;
                if (current.Value == a)
                {
                    return (T)current.Key;
                }
            }
        }
        return default(T);
    }
}
