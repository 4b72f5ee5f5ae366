internal sealed class LevelUpData
{
    public readonly uint minimumPointsForCurrentLevel;
    public readonly uint cpuPower;

    public LevelUpData(uint minimumPointsForCurrentLevel, uint cpuPower)
    {
        this.minimumPointsForCurrentLevel = minimumPointsForCurrentLevel;
        this.cpuPower = cpuPower;
    }
}
