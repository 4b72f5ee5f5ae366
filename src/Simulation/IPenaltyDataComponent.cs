namespace Simulation
{
    internal interface IPenaltyDataComponent
    {
        float toInvisibleDuration { get; set; }
        float toVisibleDuration { get; set; }
    }
}
