internal sealed class BattleStatusSource
{
    private bool _battleActive;

    public bool IsBattleActive()
    {
        return _battleActive;
    }

    public void ResetStatus()
    {
        _battleActive = false;
    }
}
