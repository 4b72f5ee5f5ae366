using Svelto.Ticker;

internal sealed class MusicPlayer : ITickable
{
    public float PlayTime { get; private set; }

    public void Tick(float deltaSec)
    {
        PlayTime += deltaSec;
    }
}
