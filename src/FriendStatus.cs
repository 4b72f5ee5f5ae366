internal enum FriendStatus : byte
{
    None,
    InviteSent,
    InvitePending,
    Accepted
}
