/// <summary>
/// Groups three loadout items and their stats, which the constructor sets through private setters
/// and which are then exposed read-only. The copy constructor builds new LoadoutItem and
/// LoadoutStats objects from the source's values, so the copy holds its own instances rather than
/// references to the source's.
/// </summary>
internal sealed class Loadout2
{
	public Loadout2( LoadoutItem first, LoadoutItem second, LoadoutItem third, LoadoutStats stats )
	{
        SetFirstItem(first);
        SetSecondItem(second);
        SetThirdItem(third);
        SetStats(stats);
	}

	public Loadout2( Loadout2 other )
	{
        SetFirstItem(new LoadoutItem(other.GetFirstItem()));
        SetSecondItem(new LoadoutItem(other.GetSecondItem()));
        SetThirdItem(new LoadoutItem(other.GetThirdItem()));
        SetStats(new LoadoutStats(other.GetStats()));
	}

	public LoadoutItem GetFirstItem()
	{
        return firstItem;
	}

	private void SetFirstItem( LoadoutItem item )
	{
		firstItem = item;
	}

	public LoadoutItem GetSecondItem()
	{
        return secondItem;
	}

	private void SetSecondItem( LoadoutItem item )
	{
		secondItem = item;
	}

	public LoadoutItem GetThirdItem()
	{
        return thirdItem;
	}

	private void SetThirdItem( LoadoutItem item )
	{
        thirdItem = item;
	}

	public LoadoutStats GetStats()
	{
        return stats;
	}

	private void SetStats( LoadoutStats value )
	{
		stats = value;
	}

	private LoadoutItem firstItem;

	private LoadoutItem secondItem;

	private LoadoutItem thirdItem;

	private LoadoutStats stats;
}
