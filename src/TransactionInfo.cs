internal sealed class TransactionInfo
{
    private readonly uint _id;

    public TransactionInfo(uint id)
    {
        _id = id;
    }

    public uint GetId()
    {
        return _id;
    }
}
