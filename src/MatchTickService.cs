using Svelto.IoC;
using Svelto.Ticker;

internal sealed class MatchTickService : ITickable
{
    [Inject]
    internal SessionStateService SessionState { private get; set; }

    public float ElapsedSeconds { get; private set; }

    public void Tick(float deltaSec)
    {
        if (SessionState.IsInSession)
        {
            ElapsedSeconds += deltaSec;
        }
    }
}
