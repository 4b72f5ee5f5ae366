/// <summary>
/// Chat channel of the Mothership kind, bound to one channel id. The constructor sets the name,
/// connection and state, initialises, then connects at once. Disconnecting leaves through the
/// connection and unsubscribes the channel name.
/// </summary>
internal sealed class MothershipConnectTask : ChatChannels
{
	string _channelId;

	public MothershipConnectTask(ConnectionConfig config, ChatPresenterBase presenter, string channelId) : base(presenter)
	{
		_channelId = channelId;
		channelName = StringResolver.ResolveString(1518573120);
		connection = config;
		channelState = CreateChannelState();
		Initialise();
		Connect();
	}

	public override ChatChannels.ChannelType GetConnectionKind()
	{
		return ChatChannels.ChannelType.Mothership;
	}

	protected override void Connect()
	{
		Utility.Console.Log(StringResolver.ResolveString(1518543574));
		connection.Connect(_channelId, OnJoinResult);
	}

	public override void Disconnect()
	{
		if (connection != null)
		{
			connection.Disconnect(OnLeaveResult);
		}

		connection?.Unsubscribe(channelName);
	}
}
