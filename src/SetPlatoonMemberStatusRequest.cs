using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class SetPlatoonMemberStatusRequest : DefaultAlternativeService<ItemGroup2>, ISetPlatoonMemberStatusRequest
{
    private us _member;

    public SetPlatoonMemberStatusRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    public void Inject(us member)
    {
        _member = member;
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.SetPlatoonMemberStatus;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>
        {
            { (byte)SocialParameterCode.UserName, _member.name },
            { (byte)SocialParameterCode.Status, (int)_member.status }
        };
        return request;
    }

    protected override ItemGroup2 ParseResponse(OperationResponse response)
    {
        if (InviteRegistry.ActivePlatoon.IsCustom() && InviteRegistry.ActivePlatoon.ContainsItem(_member.name))
        {
            InviteRegistry.ActivePlatoon.ReplaceItem(_member.name, _member.status);
        }
        return (ItemGroup2)InviteRegistry.ActivePlatoon.Clone();
    }
}
