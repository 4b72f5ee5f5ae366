internal sealed class WhisperMessage : TimedNotice
{
    private readonly string _target;

    public WhisperMessage(string target, string message) : base(message)
    {
        _target = target;
    }

    public string GetTarget()
    {
        return _target;
    }

    public override string ToString()
    {
        return "-> " + _target + ": " + GetText();
    }
}
