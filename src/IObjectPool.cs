/*
 * Pool contract keyed by integer ID or by string name. Use and Preallocate take a factory for
 * creating new items.
 */
using System;

public interface IObjectPool<T>
{
	void Recycle (T item, int poolID);
	void Recycle (T item, string name);

	void Preallocate (string name, int size, Func<T> createFunc);
	void Preallocate (int id, int size, Func<T> createFunc);

	T Use (string name, Func<T> createFunc);
	T Use (int id, Func<T> createFunc);
}
