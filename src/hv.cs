internal interface hv : IEventHandler<int>
{
}
