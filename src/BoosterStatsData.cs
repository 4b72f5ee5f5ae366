internal sealed class BoosterStatsData
{
    public readonly float refillBonusPerSecond;

    public BoosterStatsData(float refillBonusPerSecond)
    {
        this.refillBonusPerSecond = refillBonusPerSecond;
    }
}
