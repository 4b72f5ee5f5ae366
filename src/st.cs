internal sealed class st
{
    public readonly uint slotId;

    public st(uint slotId)
    {
        this.slotId = slotId;
    }
}
