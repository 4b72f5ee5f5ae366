using Svelto.Ticker;

internal sealed class UiAnimator : GameObjectScreen, ITickable
{
    public float AnimationTime { get; private set; }

    public void Tick(float deltaSec)
    {
        if (IsActive())
        {
            AnimationTime += deltaSec;
        }
    }
}
