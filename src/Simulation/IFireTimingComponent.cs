namespace Simulation
{
    public interface IFireTimingComponent
    {
        float delayBetweenShots { get; set; }
        float[] groupFirePeriod { get; set; }
        Dispatcher<IFireTimingComponent, ItemDescriptor> timingsLoaded { get; }
    }
}
