using ExitGames.Client.Photon;

internal sealed class FriendLeftChatEvent : api<string>, IEventHandler<string>, IEventReceiver, FriendRemoved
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
        str = (string)parameters.Parameters[(byte)5];
        ptj(str);
        return;
    }

    internal void __n51240ef5afca26fd3c14b36b(System.Action<string> a)
    {
        pti(a);
        return;
    }
}
