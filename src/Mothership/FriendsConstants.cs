namespace Mothership
{
    internal static class FriendsConstants
    {
        public const string POPUP_ITEM_JOIN_GAME = "JoinGame";
        public const string POPUP_ITEM_INVITE = "Invite";
        public const string POPUP_ITEM_DECLINE = "Decline";
        public const string POPUP_ITEM_REMOVE = "Remove";
        public const string POPUP_ITEM_CANCEL = "Cancel";
        public const string POPUP_ITEM_ACCEPT = "Accept";
    }
}
