/// <summary>
/// Pairs an Item with an integer Index.
/// </summary>
internal struct ObjectSlot
{
    public yt Item;
    public int Index;
}
