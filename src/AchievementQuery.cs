internal sealed class AchievementQuery
{
    public readonly uint keo;
    public readonly bool useCache;

    public AchievementQuery(uint slotId, bool useCache)
    {
        keo = slotId;
        this.useCache = useCache;
    }
}
