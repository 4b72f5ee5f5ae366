/*
 * Tracks two boolean flags and calls every listener with the index and new value of each flag that
 * differs from its stored value; listeners run before the stored value updates.
 */
using System;

internal sealed class BoolChangeNotifier
{
	public BoolChangeNotifier()
	{
		// Starting with an empty delegate lets NotifyChanges call onChanged without a null check,
		// even after every added listener is removed.
		this.onChanged = delegate(int index, bool value)
		{
		};
		this.values = new bool[2];
	}

	internal void NotifyChanges(bool[] newValues)
	{
		// Only indices 0 and 1 are read, so newValues needs at least two elements.
		for (int i = 0; i < 2; i++)
		{
			if (this.values[i] != newValues[i])
			{
				this.onChanged(i, newValues[i]);
				this.values[i] = newValues[i];
			}
		}
	}

	internal void AddListener(Action<int, bool> listener)
	{
		this.onChanged = (Action<int, bool>)Delegate.Combine(this.onChanged, listener);
	}

	internal void RemoveListener(Action<int, bool> listener)
	{
		this.onChanged = (Action<int, bool>)Delegate.Remove(this.onChanged, listener);
	}

	private Action<int, bool> onChanged;

	private bool[] values;
}
