internal sealed class GameDataService
{
    public FusionTowersData GetFusionTowersData()
    {
        return GameCache.towersData;
    }

    public FusionTowersUpgradeData GetFusionTowerUpgradeData(uint towerCount)
    {
        FusionTowersData towersData = GameCache.towersData;
        FusionTowersUpgradeData upgradeData;
        if (towersData != null && towersData.upgradeData != null && towersData.upgradeData.TryGetValue(towerCount, out upgradeData))
        {
            return upgradeData;
        }
        return null;
    }
}
