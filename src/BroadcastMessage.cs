internal sealed class BroadcastMessage : TimedNotice, BlockableMessage
{
    private readonly string _sender;

    public BroadcastMessage(string sender, string message) : base(message)
    {
        _sender = sender;
    }

    public string GetName()
    {
        return _sender;
    }

    public override string ToString()
    {
        return _sender + ": " + GetText();
    }
}
