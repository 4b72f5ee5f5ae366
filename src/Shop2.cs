using Svelto.ServiceLayer;

internal sealed class Shop2 : ServiceRequestFactory, IShop
{
    public Shop2()
    {
        AddRelation<AvatarMapRequest, ConfigLoadRequest>();
        AddRelation<IRequestHandler, SlotIdRequest>();
    }
}
