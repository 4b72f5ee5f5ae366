using Svelto.Ticker;

internal sealed class UiAnimator : GameObjectScreen, ITickable
{
    public float AnimationTime { get; private set; }

    public override GuiScreens GetScreenType()
    {
        return GuiScreens.ControlsScreen;
    }

    public void Tick(float deltaSec)
    {
        if (IsActive())
        {
            AnimationTime += deltaSec;
        }
    }
}
