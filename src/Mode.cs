/// <summary>
/// Lock modes, with undefined last at value 3.
/// </summary>
public enum Mode
{
	Lock,
	Free,
	LockNoKeyInput,
	undefined
}
