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
    }
}
