internal sealed class ur
{
    public readonly uint saveSlotId;
    public readonly byte[] jqg;

    public ur(uint slotId, byte[] data)
    {
        saveSlotId = slotId;
        jqg = data;
    }
}
