internal sealed class SocialEventRegistrations : RegistrationBase
{
    public SocialEventRegistrations()
    {
        Register<FriendAcceptedEvent, FriendListQuery>();
        Register<FriendRemovedEvent, FriendInviteDeclinedHandler>();
        Register<IFriendInviteEvents, FriendInviteCancelledHandler>();
        Register<IFriendEventHandler, FriendInviteAcceptedHandler>();
        Register<IKickedFromPlatoonEvent, KickedFromPlatoonEvent>();
        Register<IPlatoonListener, PlatoonDisbandedHandler>();
        Register<ISocialEventListener, PlatoonLeaderChangeHandler>();
        Register<fc, PlatoonMemberLeftHandler>();
        Register<InviteSentEvent, FriendRemovedHandler>();
        Register<FriendsLoadedEvent, FriendOnlineStatusHandler>();
        Register<FriendsRefreshEvent, FriendListRefreshedHandler>();
        Register<IPlatoonMemberJoinedHandler, PlatoonMemberJoinedHandler>();
        Register<IPlatoonMemberStatusHandler, PlatoonMemberStatusHandler>();
        Register<IPlatoonInviteReceivedHandler, PlatoonInviteReceivedHandler>();
        Register<zs, PlatoonInviteDeclinedHandler>();
    }
}
