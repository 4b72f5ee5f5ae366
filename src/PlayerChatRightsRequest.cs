using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class PlayerChatRightsRequest : QuitOnFailureRequest<ToggleState>, WorldDataRequest
{
    private const byte ModeratorParameter = 121;
    private const byte DeveloperParameter = 122;
    private const byte AdminParameter = 123;

    public PlayerChatRightsRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518563157), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetIfPlayerIsModerator;
    }

    protected override ToggleState ParseResponse(OperationResponse response)
    {
        return new ToggleState(ReadFlag(response, ModeratorParameter), ReadFlag(response, DeveloperParameter), ReadFlag(response, AdminParameter));
    }

    private static bool ReadFlag(OperationResponse response, byte key)
    {
        object value;
        return response.Parameters != null && response.Parameters.TryGetValue(key, out value) && value is bool && (bool)value;
    }
}
