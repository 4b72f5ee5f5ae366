internal sealed partial class LeagueBadgeCounter
{
    private void CountInitialBadges()
    {
        _badgeCount = 0;
        foreach (InventoryItem cube in BadgeEvents.GetPlayers())
        {
            if (cube.GetPartCubeData().isALeagueBadge)
            {
                _badgeCount++;
            }
        }
    }
}
