using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal abstract class FriendNameRequest : SocialNameRequest<IList<Friend>>
{
    protected FriendNameRequest() : base(StringResolver.ResolveString(1518518191))
    {
    }

    protected override IList<Friend> ParseResponse(OperationResponse response)
    {
        InviteRegistry.KnownFriends.RemoveAll(f => f.GetName() == _userName);
        return InviteRegistry.KnownFriends.AsReadOnly();
    }
}
