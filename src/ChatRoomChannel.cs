internal sealed class ChatRoomChannel : ChatChannels
{
    private readonly ChannelType _type;
    private readonly int _subscriptionId;

    public ChatRoomChannel(ConnectionConfig config, ChannelType type, string name, int subscriptionId) : base(null)
    {
        _type = type;
        _subscriptionId = subscriptionId;
        channelName = name;
        connection = config;
        channelState = CreateChannelState();
        Initialise();
        Connect();
    }

    public override ChannelType GetConnectionKind()
    {
        return _type;
    }

    protected override void Connect()
    {
        connection.JoinChannel(_type, channelName, OnJoinResult, _subscriptionId);
    }

    public override void Disconnect()
    {
        connection.Unsubscribe(channelName);
        connection.LeaveChannel(channelName, OnLeaveResult);
    }
}
