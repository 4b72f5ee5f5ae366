using System.Collections.Generic;

internal sealed class FusionTowersData
{
    public readonly float updateBonusFromMinute;
    public readonly float updateBonusToMinute;
    public readonly IDictionary<uint, FusionTowersUpgradeData> upgradeData;

    public FusionTowersData(float updateBonusFromMinute, float updateBonusToMinute, IDictionary<uint, FusionTowersUpgradeData> upgradeData)
    {
        this.updateBonusFromMinute = updateBonusFromMinute;
        this.updateBonusToMinute = updateBonusToMinute;
        this.upgradeData = upgradeData;
    }
}
