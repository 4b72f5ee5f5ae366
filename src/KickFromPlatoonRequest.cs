using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class KickFromPlatoonRequest : DefaultAlternativeService<ItemGroup2>, ccs
{
    private string _memberName;

    public KickFromPlatoonRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    public void Inject(string memberName)
    {
        _memberName = memberName;
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.KickFromPlatoon;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.UserName, _memberName } };
        return request;
    }

    protected override ItemGroup2 ParseResponse(OperationResponse response)
    {
        if (InviteRegistry.rog.CountItems() > 2)
        {
            InviteRegistry.rog.RemoveItem(_memberName);
        }
        else
        {
            InviteRegistry.rog = new ItemGroup2();
        }
        return (ItemGroup2)InviteRegistry.rog.Clone();
    }
}
