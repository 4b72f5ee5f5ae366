internal sealed class LoadoutRequestData
{
    public readonly uint slotId;
    public readonly string name;

    public LoadoutRequestData(uint slotId, string name)
    {
        this.slotId = slotId;
        this.name = name;
    }
}
