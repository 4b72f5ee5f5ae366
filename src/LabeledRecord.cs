/// <summary>
/// A DataRecord holding a settable string label, whose Kind always reports ChannelKind.Custom.
/// </summary>
internal sealed class LabeledRecord : DataRecord
{
    private string _label;

    public LabeledRecord()
    {
    }

    public string GetLabel()
    {
        return _label;
    }

    public void SetLabel(string value)
    {
        _label = value;
    }

    public override ChannelKind Kind()
    {
        return ChannelKind.Custom;
    }
}
