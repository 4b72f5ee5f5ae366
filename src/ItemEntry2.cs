internal sealed class ItemEntry2
{
    private readonly int _rankId;
    private readonly int _tier;

    public ItemEntry2(int rankId, int tier)
    {
        _rankId = rankId;
        _tier = tier;
    }

    public int GetRankId()
    {
        return _rankId;
    }

    public int GetTier()
    {
        return _tier;
    }
}
