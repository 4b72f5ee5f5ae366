using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class AcceptPlatoonInviteRequest : SocialNameRequest<TaggedAsset>, cez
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
        InviteRegistry.rog = PlatoonDataParser.ParsePlatoon(response);
        return new TaggedAsset((ItemGroup2)InviteRegistry.rog.Clone(), PlatoonDataParser.ParseInvites(response));
    }
}
