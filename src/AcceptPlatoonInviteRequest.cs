using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class AcceptPlatoonInviteRequest : SocialNameRequest<TaggedAsset>, IAcceptPlatoonInviteRequest
{
    public AcceptPlatoonInviteRequest() : base(StringResolver.ResolveString(1518517737))
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.AcceptPlatoonInvite;
    }

    protected override TaggedAsset ParseResponse(OperationResponse response)
    {
        InviteRegistry.ActivePlatoon = PlatoonDataParser.ParsePlatoon(response);
        return new TaggedAsset((ItemGroup2)InviteRegistry.ActivePlatoon.Clone(), PlatoonDataParser.ParseInvites(response));
    }
}
