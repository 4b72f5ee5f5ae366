/*
 * Handles the FriendLeftChat chat event. It reads the string at parameter 5 of the event data and
 * passes it to every listener added through AddFriendLeftListener.
 */
using ExitGames.Client.Photon;

internal sealed class FriendLeftChatEvent : ChatEventListener<string>, IEventHandler<string>, IEventReceiver, FriendRemoved
{
    public FriendLeftChatEvent() : base()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ChatServiceLayer.Photon.ChatEventCode EventCode()
    {
        return ChatServiceLayer.Photon.ChatEventCode.FriendLeftChat;
    }

    protected override void OnEventReceived(EventData parameters)
    {
        string str;
        // The cast throws if parameter 5 is not a string.
        str = (string)parameters.Parameters[(byte)5];
        NotifyListeners(str);
        return;
    }

    internal void AddFriendLeftListener(System.Action<string> a)
    {
        AddListener(a);
        return;
    }
}
