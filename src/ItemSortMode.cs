/// <summary>
/// Sort orders for item lists, with explicit values 0 through 4.
/// </summary>
public enum ItemSortMode
{
    COMBAT_RATING = 0,
    COSMETIC_RATING = 1,
    ADDED = 2,
    CPU = 3,
    MOST_BOUGHT = 4
}
