/*
 * Handles a friend-invite-received event by adding the sender to the shared InviteRegistry friend
 * list as invite-pending, or by switching an existing entry back to pending. It then hands the
 * sender's name and a read-only view of the whole list to the registered callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Utility;

internal sealed class FriendListQuery : CallbackBase<NamedItemList>, IEventHandler<NamedItemList>, IEventReceiver, FriendAcceptedEvent
{
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.FriendInviteReceived;
	}

	protected override void HandleEvent(ExitGames.Client.Photon.EventData photonEvent)
	{
		// The sender's name comes from event parameter key 1 and is matched by exact,
		// case-sensitive string comparison.
		string friendName = (string)photonEvent.Parameters[(byte)1];
		if (!InviteRegistry.FriendList.Exists(x => x.GetName() == friendName))
		{
			InviteRegistry.FriendList.Add(new Friend(friendName, FriendStatus.InvitePending));
		}
		else
		{
			Utility.Console.LogWarning(StringResolver.Lookup(1518518147));
			// First cannot fail here, because Exists just found a match; only the first matching
			// entry is updated.
			InviteRegistry.FriendList.First(x => x.GetName() == friendName).SetPresence(FriendStatus.InvitePending);
		}

		NamedItemList answer = new NamedItemList(friendName, InviteRegistry.FriendList.AsReadOnly());
		Invoke(answer);
	}

	internal void RegisterCallback(Action<NamedItemList> callback)
	{
		SetCallback(callback);
	}
}
