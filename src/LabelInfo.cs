/// <summary>
/// Immutable pairing of label text with a highlighted flag.
/// </summary>
internal struct LabelInfo
{
    public readonly string Text;
    public readonly bool Highlighted;

    public LabelInfo(string text, bool highlighted)
    {
        Text = text;
        Highlighted = highlighted;
    }
}
