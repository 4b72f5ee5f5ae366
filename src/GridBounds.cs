/// <summary>
/// Integer bounds that start inverted, Min at int.MaxValue and Max at int.MinValue; the copy
/// constructor copies both corners.
/// </summary>
internal sealed class GridBounds {
	/* Fields */
	public Int3 Min = ( Int3.one * 2147483647 );
	public Int3 Max = ( Int3.one * -2147483648 );

	/* Constructors */
	public GridBounds() {}
	public GridBounds( GridBounds bb ) {
		this.Min = bb.Min;
		this.Max = bb.Max;
	}
}
