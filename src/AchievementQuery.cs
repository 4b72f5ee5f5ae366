internal sealed class AchievementQuery
{
    public readonly uint queriedMachineId;
    public readonly bool useCache;

    public AchievementQuery(uint machineId, bool useCache)
    {
        queriedMachineId = machineId;
        this.useCache = useCache;
    }
}
