internal sealed class LoadoutStats
{
    public readonly uint cpu;
    public readonly uint maxCpu;

    public LoadoutStats(uint cpu, uint maxCpu)
    {
        this.cpu = cpu;
        this.maxCpu = maxCpu;
    }

    public LoadoutStats(LoadoutStats other) : this(other.cpu, other.maxCpu)
    {
    }
}
