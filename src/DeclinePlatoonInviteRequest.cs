using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class DeclinePlatoonInviteRequest : DefaultAlternativeService<ChoiceDefinition>, ui
{
    private string _inviter;

    public DeclinePlatoonInviteRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    public void Inject(string inviter)
    {
        _inviter = inviter;
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.DeclinePlatoonInvite;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.UserName, _inviter } };
        return request;
    }

    protected override ChoiceDefinition ParseResponse(OperationResponse response)
    {
        List<string> remaining = new List<string>(PlatoonDataParser.ParseInvites(response));
        remaining.Remove(_inviter);
        string next = remaining.Count > 0 ? remaining[0] : null;
        return new ChoiceDefinition(next, remaining.ToArray());
    }
}
