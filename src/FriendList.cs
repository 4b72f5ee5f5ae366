using Svelto.IoC;

internal sealed class FriendList
{
    private bool _showingInvites;

    [Inject]
    internal FriendsManager Friends { private get; set; }

    [Inject]
    internal GameStateStore Screens { private get; set; }

    public void aexu(bool levelUpShown)
    {
        _showingInvites = !levelUpShown && Friends.GetPendingInviteCount() > 0;
        if (_showingInvites)
        {
            Screens.ShowScreen(GuiScreens.Social);
        }
    }

    public bool aexv()
    {
        if (_showingInvites && Screens.GetCurrentScreen() != GuiScreens.Social)
        {
            _showingInvites = false;
        }
        return _showingInvites;
    }
}
