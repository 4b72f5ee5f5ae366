using Svelto.Ticker;

internal sealed class AnalyticsTracker : ITickable
{
    public float SessionTime { get; private set; }

    public void Tick(float deltaSec)
    {
        SessionTime += deltaSec;
    }
}
