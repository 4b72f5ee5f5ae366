/*
 * Maps each requested service type to the type the factory builds for it. The three-argument
 * relation also names byte[] as the parameter that request takes.
 */
using Svelto.ServiceLayer;

internal sealed class GameServiceRequestFactory2 : ServiceRequestFactory
{
    public GameServiceRequestFactory2()
    {
        this.AddRelation<MaintenanceModeCheckRequest, ConnectionStatusRequest>();
        this.AddRelation<iv, vt>();
        this.AddRelation<IRoomSettingsRequest, RoomSettingsRequest>();
        this.AddRelation<CheckEACValidationRequest, bnm, byte[]>();
        this.AddRelation<QualityLevelDataRequest, GetQualityLevelDataRequest>();
        this.AddRelation<WorldDataRequest, PlayerChatRightsRequest>();
    }
}
