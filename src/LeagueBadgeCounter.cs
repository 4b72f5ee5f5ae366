/*
 * Keeps a running count of placed cubes whose part data flags them as a league badge, so
 * HasLeagueBadge needs no rescan. Framework initialization registers the add and remove listeners
 * on BadgeEvents before calling CountInitialBadges, so both injected properties must be set by
 * then.
 */
using Svelto.Context;
using Svelto.IoC;
internal sealed partial class LeagueBadgeCounter : IWaitForFrameworkInitialization
{
    private uint _badgeCount;
    private BadgeEventSource _badgeEvents;
    private ICubeList _cubeList;
    [Inject]
    public BadgeEventSource BadgeEvents
    {
        private get
        {
            return _badgeEvents;
        }
        set
        {
            _badgeEvents = value;
        }
    }
    [Inject]
    public ICubeList CubeList
    {
        private get
        {
            return _cubeList;
        }
        set
        {
            _cubeList = value;
        }
    }
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        BadgeEvents.AddCubeAddedListener(OnCubeAdded);
        BadgeEvents.AddCubeRemovedListener(OnCubeRemoved);
        CountInitialBadges();
    }
    public bool HasLeagueBadge()
    {
        return _badgeCount != 0;
    }
    /// <summary>
    /// The grid location is ignored; only the owning item's part data decides whether the count
    /// moves.
    /// </summary>
    private void OnCubeAdded(Byte3 gridLocation, PlacedObject placedObject)
    {
        OnCubeAdded(placedObject.GetOwner());
    }
    private void OnCubeAdded(InventoryItem cubeData)
    {
        if (cubeData.GetPartCubeData().isALeagueBadge)
        {
            _badgeCount++;
        }
    }
    /// <summary>
    /// Mirrors the add path, so a badge that is added and later removed leaves the count where it
    /// was.
    /// </summary>
    private void OnCubeRemoved(Byte3 gridLocation, PlacedObject placedObject)
    {
        if (placedObject.GetOwner().GetPartCubeData().isALeagueBadge)
        {
            _badgeCount--;
        }
    }
}
