/// <summary>
/// Holds three public integer counts, named for the X, Y and Z axes, with no logic.
/// </summary>
internal sealed class CubeCounts {
    public int XCount;
    public int YCount;
    public int ZCount;
}
