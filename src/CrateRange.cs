/// <summary>
/// Index bounds with matching crate categories; GetSpan is MaxIndex minus MinIndex, so 3 to 8 gives
/// 5.
/// </summary>
internal struct CrateRange
{
	public int MinIndex;

	public int MaxIndex;

	public Loot.CrateCategory MinCategory;

	public Loot.CrateCategory MaxCategory;

	public int GetSpan()
	{
		return MaxIndex - MinIndex;
	}
}
