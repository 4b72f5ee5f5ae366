using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal abstract class FriendNameRequest : DefaultAlternativeService<IList<Friend>>
{
    protected string _friendName;

    protected FriendNameRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518518191), 0)
    {
    }

    public void Inject(string friendName)
    {
        _friendName = friendName;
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
        InviteRegistry.roe.RemoveAll(f => f.GetName() == _friendName);
        return InviteRegistry.roe.AsReadOnly();
    }
}
