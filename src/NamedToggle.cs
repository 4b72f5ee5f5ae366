internal sealed class NamedToggle
{
    public readonly string label;
    public readonly string publicText;
    public readonly bool isEnabled;

    public NamedToggle(string label, string publicText, bool isEnabled)
    {
        this.label = label;
        this.publicText = publicText;
        this.isEnabled = isEnabled;
    }

    public string GetName()
    {
        return label;
    }
}
