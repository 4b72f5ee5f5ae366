/// <summary>
/// Data record whose channel index is stored in _progressionType and channel count in
/// _executionType, both read and written through plain accessors; Kind always reports
/// CubeTutorialSceneProgressionEvent.
/// </summary>
internal sealed class ChannelState : DataRecord
{
    int _executionType;
    int _progressionType;

    public int GetChannelIndex()
    {
        return _progressionType;
    }

    public void SetChannelIndex(int type)
    {
        _progressionType = type;
    }

    public int GetChannelCount()
    {
        return _executionType;
    }

    public void SetChannelCount(int type)
    {
        _executionType = type;
    }

    public override ChannelKind Kind()
    {
        return ChannelKind.CubeTutorialSceneProgressionEvent;
    }
}
