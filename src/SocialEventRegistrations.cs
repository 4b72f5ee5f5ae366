internal sealed class SocialEventRegistrations : RegistrationBase
{
    public SocialEventRegistrations()
    {
        Register<FriendAcceptedEvent, FriendListQuery>();
        Register<FriendRemovedEvent, FriendInviteDeclinedHandler>();
        Register<IFriendInviteEvents, FriendInviteCancelledHandler>();
        Register<IFriendEventHandler, FriendInviteAcceptedHandler>();
        Register<azd, KickedFromPlatoonEvent>();
        Register<IPlatoonListener, PlatoonDisbandedHandler>();
        Register<ISocialEventListener, PlatoonLeaderChangeHandler>();
        Register<fc, PlatoonMemberLeftHandler>();
        Register<InviteSentEvent, FriendRemovedHandler>();
        Register<FriendsLoadedEvent, FriendOnlineStatusHandler>();
        Register<FriendsRefreshEvent, FriendListRefreshedHandler>();
        Register<cdz, PlatoonMemberJoinedHandler>();
        Register<bva, PlatoonMemberStatusHandler>();
        Register<buz, PlatoonInviteReceivedHandler>();
        Register<zs, PlatoonInviteDeclinedHandler>();
    }
}
