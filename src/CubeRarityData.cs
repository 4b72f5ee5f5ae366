internal sealed class CubeRarityData
{
    public readonly uint cubeId;
    public readonly Loot.CubeRarity rarity;

    public CubeRarityData(uint cubeId, Loot.CubeRarity rarity)
    {
        this.cubeId = cubeId;
        this.rarity = rarity;
    }
}
