internal sealed partial class FriendsManager
{
    private int _pendingInviteCount;

    public int GetPendingInviteCount()
    {
        return _pendingInviteCount;
    }

    private void UpdateNotifications()
    {
        _pendingInviteCount = CountPendingInvites();
    }
}
