internal static class BadgeEventSourceExtensions
{
    public static bool Contains(this BadgeEventSource grid, Int3 position)
    {
        Byte3 size = grid.GetWorldSize();
        return position.x >= 0 && position.y >= 0 && position.z >= 0
            && position.x < size.x && position.y < size.y && position.z < size.z;
    }
}
