/*
 * Crate tiers; Undefined is -1, so Rusty starts at 0.
 */
namespace Loot
{
    public enum CrateCategory
    {
        Undefined = -1,
        Rusty,
        Bronze,
        Silver,
        Gold,
        Diamond,
        Protonium
    };
}
