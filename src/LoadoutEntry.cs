internal sealed class LoadoutEntry
{
    public uint itemId;
    public uint count;
}
