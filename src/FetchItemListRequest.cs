/*
 * Requests the friend list and caches it in InviteRegistry.cachedFriends, which is shared static
 * state. While the cache is set, Execute answers at once with a read-only view and sends nothing.
 * ForceRefresh clears the cache, so the next Execute goes to the server.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class FetchItemListRequest : DefaultAlternativeService<IList<Friend>>, IAnswerOnComplete<IList<Friend>>, FriendsListRequest, IServiceRequest
{
	public FetchItemListRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518518095), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 4;
	}

	public override void Execute()
	{
		if (InviteRegistry.cachedFriends != null)
		{
			this.GetAnswer().succeed(InviteRegistry.cachedFriends.AsReadOnly());
		}
		else
		{
			base.Execute();
		}
	}

	public void ForceRefresh()
	{
		InviteRegistry.cachedFriends = null;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = 4
		};
	}

	protected override IList<Friend> ParseResponse(OperationResponse operationResponse)
	{
		Friend[] array = (Friend[])operationResponse.Parameters[5];
		// The List constructor copies the array, so the cache does not share storage with the
		// response array.
		InviteRegistry.cachedFriends = new List<Friend>(array);
		return InviteRegistry.cachedFriends.AsReadOnly();
	}
}
