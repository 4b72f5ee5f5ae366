/// <summary>
/// Screen kinds: Edit is 0, MainMenu is 1, and Count is 2.
/// </summary>
public enum ScreenType
{
	//-- Other
	Edit,
		MainMenu,
		Count
}
