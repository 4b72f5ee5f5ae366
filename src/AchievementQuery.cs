internal sealed class AchievementQuery
{
    public readonly uint keo;
    public readonly bool useCache;

    public AchievementQuery(uint machineId, bool useCache)
    {
        keo = machineId;
        this.useCache = useCache;
    }
}
