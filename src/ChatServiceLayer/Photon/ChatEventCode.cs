/*
 * Byte-sized codes for chat events, operations and parameters sent over Photon, so each value fits
 * in one protocol byte.
 */
namespace ChatServiceLayer.Photon
{
	/// <summary>
	/// These values count up from 0 in declaration order, so inserting or reordering a member
	/// shifts every later code.
	/// </summary>
	public enum ChatEventCode : byte
	{
		DuplicateLogin,
		ChatMessage,
		PrivateChatMessage,
		Sanction,
		FriendChatStarted,
		FriendChatResponse,
		FriendLeftChat
	}

	/// <summary>
	/// NOTE: Keep in sync with ChatOperationCode.cs
	/// </summary>
	public enum ChatOperationCode : byte
	{
		/// <summary>
		/// These codes are explicit and skip 4, so they are not contiguous.
		/// </summary>
		JoinChatChannel = 1,
		ChatMessage = 2,
		PrivateChatMessage = 3,
		LeaveChannel = 5,
		AcknowledgeSanction = 6,
		AddOrUpdateSanction = 7,
		StartFriendChat = 8,
		FriendChatResponse = 9,
		GetChatIgnores = 10,
		IgnoreUser = 11,
		UnignoreUser = 12,
		UpdatePlayerLevel = 13,
		LeagueChanged = 14

	};

	public enum ChatParameterCode : byte
	{
		Guid,
		ChannelType,
		Text,
		ChannelName,
		Language,
		Sender,
		IsDeveloper,
		Level,
		Receiver,
		Date,
		Type,
		Added,
		Duration,
		Team,
		TeamOnly,
		IsMod,
		IsAdmin,
		Result,
		UserNames,
		IsEnemy,
		League,
		Stars
	};
}
