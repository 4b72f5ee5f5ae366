/// <summary>
/// Mouse button states, from UP at 0 through DRAG at 4.
/// </summary>
public enum MouseButtonState
{
	//-- Other
	UP,
	DOWN,
	CLICK,
	DOUBLE_CLICK,
	DRAG
}
