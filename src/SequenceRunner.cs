using Svelto.Ticker;

internal sealed class SequenceRunner : ITickable
{
    private readonly GameStateStore _screenManager;
    private bool _shown;

    public SequenceRunner(GameStateStore screenManager)
    {
        _screenManager = screenManager;
    }

    public void Tick(float deltaSec)
    {
        if (!_shown)
        {
            _shown = true;
            _screenManager.ShowCurrentScreen();
        }
    }
}
