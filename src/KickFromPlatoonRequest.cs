using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class KickFromPlatoonRequest : SocialNameRequest<ItemGroup2>, IKickFromPlatoonRequest
{
    public KickFromPlatoonRequest() : base(StringResolver.ResolveString(1518517737))
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.KickFromPlatoon;
    }

    protected override ItemGroup2 ParseResponse(OperationResponse response)
    {
        if (InviteRegistry.ActivePlatoon.CountItems() > 2)
        {
            InviteRegistry.ActivePlatoon.RemoveItem(_userName);
        }
        else
        {
            InviteRegistry.ActivePlatoon = new ItemGroup2();
        }
        return (ItemGroup2)InviteRegistry.ActivePlatoon.Clone();
    }
}
