/*
 * Service request that sends operation 105 with no parameters and maps the response's byte-keyed
 * parameters onto a new SaveOptions record of booleans and strings.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class RoomSettingsRequest : QuitOnFailureRequest<SaveOptions>, IRoomSettingsRequest, IAnswerOnComplete<SaveOptions>, IServiceRequest
{
    public RoomSettingsRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518559750), 0)
    { }

    protected override byte GetOperationCode()
    {
        return 105;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest() { OperationCode = GetOperationCode() };
    }

    /// <summary>
    /// Every listed parameter must be present with the expected type; a missing key or failed bool
    /// cast throws, and the two string fields use ToString on whatever object arrives.
    /// </summary>
    override protected SaveOptions ParseResponse(OperationResponse payload)
    {
        return new SaveOptions()
        {
            inClanOrHasHadTryoutCompleted = (bool)payload.Parameters[(byte)113],
            hasVibration = (bool)payload.Parameters[(byte)113],
            playerName = payload.Parameters[(byte)115].ToString(),
            languageCode = payload.Parameters[(byte)116].ToString(),
            buildOrderShown = (bool)payload.Parameters[(byte)117],
            isFullscreen = (bool)payload.Parameters[(byte)118],
            isRecruitingClan = (bool)payload.Parameters[(byte)119]
        };
    }
}
