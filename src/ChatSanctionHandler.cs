/// <summary>
/// Listens for chat sanction events, turns each into a FriendRequestData and passes it to the
/// registered listeners.
/// </summary>
internal sealed class ChatSanctionHandler : ChatEventListener<FriendRequestData>, IEventHandler<FriendRequestData>, IEventReceiver, ISanctionMessageParser
{
	public ChatSanctionHandler()
	{
	}

	public override ChatServiceLayer.Photon.ChatEventCode EventCode()
	{
		return ChatServiceLayer.Photon.ChatEventCode.Sanction;
	}

	/// <summary>
	/// Reads parameter 2 as the requestor, 10 as the sanction code and 9 as an expiry string parsed
	/// with the invariant culture; a missing key or an unparsable date throws before any listener
	/// is notified.
	/// </summary>
	protected override void OnEventReceived(ExitGames.Client.Photon.EventData eventData)
	{
		string requestor = (string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[2];
		ModerationAction sanction = (ModerationAction)(int)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[10];
		System.DateTimeOffset expiryDate = System.DateTimeOffset.Parse((string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[9], System.Globalization.CultureInfo.InvariantCulture);
		FriendRequestData o = new FriendRequestData(sanction, requestor, expiryDate);
		this.NotifyListeners(o);
	}

	internal void AddListener(System.Action<FriendRequestData> sanctionMessageReceivedAction)
	{
		base.AddListener(sanctionMessageReceivedAction);
	}
}
