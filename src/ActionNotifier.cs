/*
 * Keeps one callback, replaced by each SetCallback call, and hands every value a subclass passes
 * to Notify to it.
 */
using System;

internal abstract class ActionNotifier<T> : ObservableBase
{
	private Action<T> _callback;

	public void SetCallback(Action<T> _onLoaded)
	{
		_callback = _onLoaded;
	}

	protected void Notify(T _loadableData)
	{
		_callback(_loadableData);
	}
}
