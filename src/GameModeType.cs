/// <summary>
/// Match types with implicit ordinals, from Normal at 0 to TeamDeathMatch at 6.
/// </summary>
public enum GameModeType
{
    Normal,
    Ranked,
    SuddenDeath,
    Pit,
    TestMode,
    PraticeMode,
    TeamDeathMatch
}
