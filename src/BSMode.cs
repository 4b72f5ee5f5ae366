/// <summary>
/// The undefined member is last at 2, so the default value 0 means ShowBattleStats.
/// </summary>
public enum BSMode
{
    ShowBattleStats,
    HideBattleStats,
    undefined
}
