internal static class WeaponState
{
    static readonly ZoomProvider _zoomProvider = new ZoomProvider();

    public static bool isZoomedIn()
    {
        return _zoomProvider.level > 1f;
    }
}
