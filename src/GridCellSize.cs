internal abstract class GridCellSize
{
    public readonly float CellWidth;

    public readonly float CellHeight;

    protected GridCellSize(float cellWidth, float cellHeight)
    {
        CellWidth = cellWidth;
        CellHeight = cellHeight;
    }
}
