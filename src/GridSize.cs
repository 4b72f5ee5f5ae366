/// <summary>
/// Cell size plus a column and row count, fixed at construction.
/// </summary>
internal sealed class GridSize : GridCellSize
{
	public readonly int Columns;

	public readonly int Rows;

	internal GridSize(int columns, int rows, float cellWidth, float cellHeight)
		: base(cellWidth, cellHeight)
	{
		this.Columns = columns;
		this.Rows = rows;
	}
}
