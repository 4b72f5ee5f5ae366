using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class DeclinePlatoonInviteRequest : SocialNameRequest<ChoiceDefinition>, ui
{
    public DeclinePlatoonInviteRequest() : base(StringResolver.ResolveString(1518517737))
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.DeclinePlatoonInvite;
    }

    protected override ChoiceDefinition ParseResponse(OperationResponse response)
    {
        List<string> remaining = new List<string>(PlatoonDataParser.ParseInvites(response));
        remaining.Remove(_userName);
        string next = remaining.Count > 0 ? remaining[0] : null;
        return new ChoiceDefinition(next, remaining.ToArray());
    }
}
