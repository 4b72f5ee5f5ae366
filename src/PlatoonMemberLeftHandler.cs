/*
 * Handles the platoon-member-left social event and passes a clone of the updated active platoon to
 * the callback set through FetchMembers.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using System;

internal sealed class PlatoonMemberLeftHandler : CallbackBase<ItemGroup2>, fc, IEventHandler<ItemGroup2>, IEventReceiver
{
	public PlatoonMemberLeftHandler() : base()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.PlatoonMemberLeft;
	}

	protected override void HandleEvent(EventData eventData)
	{
		// With three members, the member named in parameter 1 is removed. With two or fewer, the
		// whole group is replaced by an empty one.
		if (InviteRegistry.ActivePlatoon.CountItems() > 2)
		{
			string platoonMemberName = (string)eventData.Parameters[1];
			InviteRegistry.ActivePlatoon.RemoveItem(platoonMemberName);
		}
		else
		{
			InviteRegistry.ActivePlatoon = new ItemGroup2();
		}
		base.Invoke((ItemGroup2)InviteRegistry.ActivePlatoon.Clone());
	}

	internal void FetchMembers(Action<ItemGroup2> callback)
	{
		base.SetCallback(callback);
	}
}
