namespace SocialServiceLayer.Photon
{
    public enum SocialEventCode : byte
    {
        FriendInviteReceived,
        FriendInviteAccepted,
        FriendInviteDeclined,
        FriendInviteCancelled,
        FriendRemoved,
        FriendStatusChanged,
        FriendListChanged,
        PlatoonInviteReceived = 10,
        PlatoonInviteAccepted,
        PlatoonInviteDeclined,
        PlatoonMemberLeft,
        KickedFromPlatoon,
        PlatoonDisbanded,
        PlatoonLeaderChanged,
        PlatoonMemberStatusChanged
    }
}
