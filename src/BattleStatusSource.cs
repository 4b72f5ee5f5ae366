internal sealed class BattleStatusSource
{
    private bool _battleActive;

    public void ResetStatus()
    {
        _battleActive = false;
    }
}
