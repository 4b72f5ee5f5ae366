/// <summary>
/// Holds at most one handler: SetHandler replaces any earlier one, and Notify throws
/// NullReferenceException if no handler is set.
/// </summary>
internal abstract class TwoArgSignal<T0, T1>
{
	private System.Action<T0, T1> _dispatcher;

	protected TwoArgSignal()
	{}
	
	public void SetHandler(System.Action<T0, T1> onEvent)
	{
		this._dispatcher = onEvent;
	}

	protected void Notify(T0 param0, T1 param1)
	{
		this._dispatcher(param0, param1);
	}
}
