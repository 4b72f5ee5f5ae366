/*
 * Cube rarity tiers; Undefined is -1, so Common starts at 0.
 */
namespace Loot
{
    public enum CubeRarity
    {
        Undefined = -1,
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary
    }
}
