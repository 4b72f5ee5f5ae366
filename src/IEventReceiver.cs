internal interface IEventReceiver
{
}
