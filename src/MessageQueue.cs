internal sealed class MessageQueue
{
}
