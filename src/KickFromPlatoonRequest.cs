using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class KickFromPlatoonRequest : SocialNameRequest<ItemGroup2>, ccs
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
        if (InviteRegistry.rog.CountItems() > 2)
        {
            InviteRegistry.rog.RemoveItem(_userName);
        }
        else
        {
            InviteRegistry.rog = new ItemGroup2();
        }
        return (ItemGroup2)InviteRegistry.rog.Clone();
    }
}
