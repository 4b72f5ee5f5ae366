internal sealed class cci
{
    public readonly string aeec;
    public readonly string aeed;
    public readonly bool aeee;

    public cci(string inviterName, string inviteeName, bool hasPremium)
    {
        aeec = inviterName;
        aeed = inviteeName;
        aeee = hasPremium;
    }
}
