/// <summary>
///     Short cut mode: Levels of keyboard input that are allowed.
/// </summary>
public enum ShortCutMode
{
	/// <summary>
	///     Short cut mode: No keyboard input KeyBinds are allowed
	/// </summary>
	NoKeyboardInputAllowed,

	/// <summary>
	///     Short cut mode: Only the pause key (probably esc key) is allowed
	/// </summary>
	OnlyEsc,

	/// <summary>
	///     Short cut mode: GUI key binds that don't mode switch 
	/// </summary>
	OnlyGUINoSwitching,

	/// <summary>
	///     Short cut mode: All KeyBinds are allowed
	/// </summary>
	AllShortCuts,

	/// <summary>
	///     Short cut mode: any key press is cleared, so the KeyBind can be set to another button
	/// </summary>
	AnyKeyClear,

	/// <summary>
	///     Short cut mode: Only KeyBinds needed in build mode.
	/// </summary>
	BuildShortCuts
}
