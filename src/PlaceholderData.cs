/// <summary>
/// Empty class with only a default constructor; it holds no state.
/// </summary>
internal sealed class PlaceholderData
{
    public PlaceholderData()
    {
    }
}
