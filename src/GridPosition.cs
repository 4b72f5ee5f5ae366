internal struct GridPosition
{
    public int x;
    public int y;
    public int z;
}
