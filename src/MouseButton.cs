/// <summary>
/// Mouse buttons with explicit indices: left 0, right 1, middle 2.
/// </summary>
public enum MouseButton
{
	//-- Other
	LEFT = 0,
		RIGHT = 1,
		MIDDLE = 2
}
