/// <summary>
/// A show, hide or toggle request; the default value 0 is Show.
/// </summary>
public enum GuiInputType
{
    Show,
    Hide,
    Toggle
}
