/// <summary>
/// Plain holder for an X and Y offset and a column count.
/// </summary>
internal sealed class SpawnSettings
{
    public float offsetX;
    public float offsetY;
    public int columnCount;
}
