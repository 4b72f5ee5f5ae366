/// <summary>
/// Holds the selected game mode and whether one was ever chosen; ChangeMode sets both, and GetMode
/// returns the default value until then.
/// </summary>
internal sealed class GameModeHolder : IGameModeSelector
{
	private GameModeType mode;

	private bool isModeSet;

	public GameModeType GetMode()
	{
		return this.mode;
	}

	private void SetMode(GameModeType value)
	{
		this.mode = value;
	}

	public bool IsModeSet()
	{
		return this.isModeSet;
	}

	private void SetIsModeSet(bool value)
	{
		this.isModeSet = value;
	}

	public void ChangeMode(GameModeType value)
	{
		this.SetMode(value);
		this.SetIsModeSet(true);
	}
}
