/// <summary>
/// Carries a game mode's name, id, GameModeType, count and active flag, all set once in the
/// constructor and readonly afterwards.
/// </summary>
internal sealed class GameModeSession
{
	public readonly string name;

	public readonly int id;

	public readonly GameModeType gameModeType;

	public readonly int count;

	public readonly bool isActive;

	public GameModeSession(string name, int id, GameModeType gameModeType, int count, bool isActive)
	{
		this.name = name;
		this.id = id;
		this.gameModeType = gameModeType;
		this.count = count;
		this.isActive = isActive;
	}
}
