using Mothership;

internal sealed class LeanController : OverlayScreen
{
    private LeagueRewardBadgeUnlockScreen _screen;

    private int _awardedBadge;
    private bool _hasAward;

    public int AwardedBadge
    {
        get { return _awardedBadge; }
        set
        {
            _awardedBadge = value;
            _hasAward = true;
        }
    }

    public bool aafb()
    {
        return _screen != null;
    }

    public bool aaff()
    {
        return _hasAward;
    }

    public void ShowAwardedBadge()
    {
        GetOpenResult();
    }

    public void SetScreen(LeagueRewardBadgeUnlockScreen screen)
    {
        _screen = screen;
    }

    public override GuiScreens GetScreenType()
    {
        return GuiScreens.LeagueBadgeRewardsScreen;
    }

    public override ScreenOpenResult GetOpenResult()
    {
        if (_screen == null)
        {
            return ScreenOpenResult.DoNotOpen;
        }
        _hasAward = false;
        _screen.Show(_awardedBadge);
        return ScreenOpenResult.Show;
    }

    public override bool Hide()
    {
        if (!IsActive())
        {
            return false;
        }
        _screen.PlayHideAnimation(_screen.Hide);
        return true;
    }

    public override bool IsActive()
    {
        return _screen != null && _screen.IsActive();
    }
}
