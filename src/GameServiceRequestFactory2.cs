using Svelto.ServiceLayer;

internal sealed class GameServiceRequestFactory2 : ServiceRequestFactory
{
    public GameServiceRequestFactory2()
    {
        this.AddRelation<ov, ConnectionStatusRequest>();
        this.AddRelation<iv, vt>();
        this.AddRelation<IRoomSettingsRequest, RoomSettingsRequest>();
        this.AddRelation<ayw, bnm, byte[]>();
        this.AddRelation<mo, bsg>();
    }
}
