internal interface IRobotCommander : IFactory<MessageBus>
{
}
