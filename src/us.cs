internal sealed class us
{
    public readonly string name;
    public readonly auj.auk status;

    public us(string memberName, auj.auk memberStatus)
    {
        name = memberName;
        status = memberStatus;
    }
}
