internal sealed class ur
{
    public readonly uint jqf;
    public readonly byte[] jqg;

    public ur(uint slotId, byte[] data)
    {
        jqf = slotId;
        jqg = data;
    }
}
