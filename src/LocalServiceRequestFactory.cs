internal sealed class LocalServiceRequestFactory : ServiceRequestFactory2
{
    public LocalServiceRequestFactory()
    {
        AddRelation<ILootService, LocalPlayerMachineRequest>();
    }
}
