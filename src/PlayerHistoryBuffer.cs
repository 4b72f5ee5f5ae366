/*
 * Fixed-capacity ring buffer of history frames, pre-filled with new instances so every slot holds
 * a frame. Push overwrites slots in turn and wraps, tracking the slot just written and a count
 * that stops at capacity. Readers index raw slots or filter by timestamp.
 */
using System.Collections.Generic;

internal sealed class PlayerHistoryBuffer<T> where T : PlayerHistoryFrame, new()
{
	private List<T> _frames;
	private int _nextIndex;
	private int _count;
	private int _lastIndex = -1;

	public PlayerHistoryBuffer(int capacity)
	{
		this._frames = new List<T>(capacity);
		for (int i = 0; i < capacity; i++)
		{
			this._frames.Add(new T());
		}
	}

	public void FillWith(T frame)
	{
		for (int i = 0; i < this._frames.Count; i++)
		{
			Push(frame);
		}
	}

	public void Push(T frame)
	{
		// For example, with capacity 3, after pushing A, B, C and D the slots hold D, B, C, with
		// last index 0, next index 1 and count 3.
		this._lastIndex = this._nextIndex;
		this._frames[this._nextIndex] = frame;
		this._nextIndex++;
		if (this._nextIndex >= this._frames.Count)
		{
			this._nextIndex = 0;
		}
		if (this._count < this._frames.Count)
		{
			this._count++;
		}
	}

	public T GetFrame(int index)
	{
		if (index < this._frames.Count)
		{
			return this._frames[index];
		}
		// Out-of-range indices return default(T) instead of throwing.
		return default(T);
	}

	public int Capacity()
	{
		return this._frames.Count;
	}

	public int Count()
	{
		return this._count;
	}

	public int LastIndex()
	{
		return this._lastIndex;
	}

	public int NextIndex()
	{
		return this._nextIndex;
	}

	public T[] GetFramesBetween(float from, float to)
	{
		List<T> result = new List<T>();
		for (int i = 0; i < this._frames.Count; i++)
		{
			T frame = this._frames[i];
			// Slots are scanned in storage order, not time order, over the half-open range [from,
			// to).
			if (frame.timeStamp >= from && frame.timeStamp < to)
			{
				result.Add(frame);
			}
		}
		return result.ToArray();
	}
}
