internal interface IPhotonEventListener : IEventHandler<string>
{
}
