/// <summary>
/// Cost sort choices; NONE at 0 is also the default value.
/// </summary>
public enum CostSortMode
{
    NONE,
    FULL_COST,
    SUNK_COST
}
