using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class AcceptFriendInviteRequest : DefaultAlternativeService<IList<Friend>>, AcceptInviteRequest
{
    private string _friendName;

    public AcceptFriendInviteRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518518191), 0)
    {
    }

    public void Inject(string friendName)
    {
        _friendName = friendName;
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.AcceptFriend;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.UserName, _friendName } };
        return request;
    }

    protected override IList<Friend> ParseResponse(OperationResponse response)
    {
        Friend friend = InviteRegistry.roe.Find(f => f.GetName() == _friendName);
        if (friend == null)
        {
            friend = new Friend(_friendName, FriendStatus.Accepted);
            InviteRegistry.roe.Add(friend);
        }
        friend.SetPresence(FriendStatus.Accepted);
        object online;
        if (response.Parameters != null && response.Parameters.TryGetValue((byte)SocialParameterCode.IsOnline, out online))
        {
            friend.SetOnline((bool)online);
        }
        return InviteRegistry.roe.AsReadOnly();
    }
}
