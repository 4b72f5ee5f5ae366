/*
 * Holds an object through a WeakReference as a lookup key; both Equals overloads defer to the ==
 * operator, which checks the cached hash before comparing targets.
 */
using System;

internal sealed class WeakKey<T> : IEquatable<WeakKey<T>> where T : class
{
	public WeakKey(T obj)
	{
		// Cached so the hash stays stable after the target is collected.
		this.hashCode = obj.GetHashCode();
		this.weakRef = new WeakReference(obj);
	}

	public bool IsTargetAlive()
	{
		return this.weakRef.IsAlive;
	}

	public T GetTarget()
	{
		return (T)((object)this.weakRef.Target);
	}

	public override bool Equals(object obj)
	{
		return obj is WeakKey<T> && this.Equals((WeakKey<T>)obj);
	}

	public bool Equals(WeakKey<T> other)
	{
		return this == other;
	}

	public override int GetHashCode()
	{
		return this.hashCode;
	}

	public static bool operator ==(WeakKey<T> a, WeakKey<T> b)
	{
		if (a.hashCode != b.hashCode)
		{
			return false;
		}
		T t = (T)((object)a.weakRef.Target);
		T t2 = (T)((object)b.weakRef.Target);
		// With T constrained to class this compares references; once collected, a key equals
		// nothing, not even itself.
		return null != t && null != t2 && t == t2;
	}

	public static bool operator !=(WeakKey<T> a, WeakKey<T> b)
	{
		return !(a == b);
	}

	private int hashCode;

	private WeakReference weakRef;
}
