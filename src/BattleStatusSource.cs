using Svelto.IoC;
using Svelto.Ticker;

internal sealed class BattleStatusSource : ITickable
{
    private bool _battleActive;
    private bool _startSeen;

    [Inject]
    internal BattleStartHandler BattleStart { private get; set; }

    public bool IsBattleActive()
    {
        return _battleActive;
    }

    public void ResetStatus()
    {
        _battleActive = false;
    }

    public void Tick(float deltaSec)
    {
        if (!_startSeen && BattleStart.hasStarted)
        {
            _startSeen = true;
            _battleActive = true;
        }
    }
}
