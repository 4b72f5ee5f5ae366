/// <summary>
/// Six cube faces at 0 to 5, followed by Other at 6.
/// </summary>
public enum CubeFace
{
    Up,
    Down,
    Front,
    Back,
    Right,
    Left,
    Other
}
