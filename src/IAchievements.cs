/*
 * Looks up a cube's kind, price and rarity, and can reload or report whether loading has finished.
 */
using Loot;

internal interface IAchievements
{
    CubeKind GetCubeInfo(CubeTypeID cubeId);
    long GetCubePrice(CubeTypeID cubeId);
    CubeRarity GetCubeRarity(CubeTypeID cubeId);
    void Reload();
    bool IsLoaded();
}
