internal sealed class StatsPair
{
    public readonly uint first;
    public readonly uint second;

    public StatsPair(uint first, uint second)
    {
        this.first = first;
        this.second = second;
    }
}
