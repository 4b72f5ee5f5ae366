/// <summary>
/// World modes; Building at 0 is the default value.
/// </summary>
public enum GameMode
{
    Building,
    Multiplayer,
    Singleplayer
}
