internal sealed class VoiceSystem
{
    private bool _enabled;

    public bool IsEnabled()
    {
        return _enabled;
    }

    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
    }
}
