internal sealed class FusionTowersUpgradeData
{
    public readonly float protonivityMultiplier;
    public readonly float protonivityBonus;

    public FusionTowersUpgradeData(float protonivityMultiplier, float protonivityBonus)
    {
        this.protonivityMultiplier = protonivityMultiplier;
        this.protonivityBonus = protonivityBonus;
    }
}
