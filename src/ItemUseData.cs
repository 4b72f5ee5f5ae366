internal sealed class ItemUseData
{
    public int slot;
    public ItemDescriptor descriptor;

    public ItemUseData(int slot, ItemDescriptor descriptor)
    {
        this.slot = slot;
        this.descriptor = descriptor;
    }
}
