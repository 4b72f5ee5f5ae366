internal sealed class LoadoutItem
{
    public readonly uint itemId;
    public readonly uint count;

    public LoadoutItem(uint itemId, uint count)
    {
        this.itemId = itemId;
        this.count = count;
    }

    public LoadoutItem(LoadoutItem other) : this(other.itemId, other.count)
    {
    }
}
