using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class AcceptPlatoonInviteRequest : DefaultAlternativeService<TaggedAsset>, cez
{
    private string _inviter;

    public AcceptPlatoonInviteRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    public void Inject(string inviter)
    {
        _inviter = inviter;
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.AcceptPlatoonInvite;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.UserName, _inviter } };
        return request;
    }

    protected override TaggedAsset ParseResponse(OperationResponse response)
    {
        InviteRegistry.rog = PlatoonDataParser.ParsePlatoon(response);
        return new TaggedAsset((ItemGroup2)InviteRegistry.rog.Clone(), PlatoonDataParser.ParseInvites(response));
    }
}
