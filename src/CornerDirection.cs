/// <summary>
/// Corners in clockwise order, from TopLeft at 0 to BottomLeft at 3.
/// </summary>
public enum CornerDirection
{
    TopLeft,
    TopRight,
    BottomRight,
    BottomLeft
}
