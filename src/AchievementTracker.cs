using System.Collections.Generic;
using Mothership.Recycler;

internal sealed class AchievementTracker
{
    private readonly Dictionary<ScreenType, CubeRecycler> _screens = new Dictionary<ScreenType, CubeRecycler>();

    public void AddScreen(ScreenType screenType, CubeRecycler screen)
    {
        _screens[screenType] = screen;
    }
}
