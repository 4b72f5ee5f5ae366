/*
 * Multicast event for pairs of transforms: listeners are added and removed under a lock on this
 * instance, and Raise calls them in the order they were added.
 */
using System;

internal sealed class TransformPairEvent
{
	public void AddListener(Action<UnityEngine.Transform, UnityEngine.Transform> handler)
	{
		lock (this)
		{
			this.dispatcher = (Action<UnityEngine.Transform, UnityEngine.Transform>)Delegate.Combine(this.dispatcher, handler);
		}
	}

	public void RemoveListener(Action<UnityEngine.Transform, UnityEngine.Transform> handler)
	{
		lock (this)
		{
			this.dispatcher = (Action<UnityEngine.Transform, UnityEngine.Transform>)Delegate.Remove(this.dispatcher, handler);
		}
	}

	public void Raise(UnityEngine.Transform transform, UnityEngine.Transform originalParent)
	{
		this.dispatcher(transform, originalParent);
	}

	private static Action<UnityEngine.Transform, UnityEngine.Transform> EmptyDispatcher = delegate(UnityEngine.Transform transform, UnityEngine.Transform originalParent)
	{
	};

	/// <summary>
	/// Starting from an empty delegate keeps dispatcher non-null even after every added listener is
	/// removed, so Raise needs no null check.
	/// </summary>
	private Action<UnityEngine.Transform, UnityEngine.Transform> dispatcher = new Action<UnityEngine.Transform, UnityEngine.Transform>(TransformPairEvent.EmptyDispatcher);
}
