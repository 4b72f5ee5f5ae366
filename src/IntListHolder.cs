/*
 * Holds a FasterList of ints by reference; setting it stores the given list without copying.
 */
using Svelto.DataStructures;

internal sealed class IntListHolder
{
	FasterList<int> _items;

	public IntListHolder(FasterList<int> items)
	{
		SetItems(items);
	}

	public FasterList<int> GetItems()
	{
		return _items;
	}

	public void SetItems(FasterList<int> items)
	{
		_items = items;
	}
}
