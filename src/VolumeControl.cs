/// <summary>
/// Its constructor registers four friend and profile event types, each paired with its handler
/// type.
/// </summary>
sealed class VolumeControl : RegistrationBase, IVolumeControl, IRegistrationInstaller
{
    public VolumeControl()
    {
        this.Register<FriendAccepted, FriendChatStartedHandler>();
        this.Register<FriendResponse, FriendChatResponseEvent>();
        this.Register<ISanctionMessageParser, ChatSanctionHandler>();
        this.Register<FriendRemoved, FriendLeftChatEvent>();
    }
}
