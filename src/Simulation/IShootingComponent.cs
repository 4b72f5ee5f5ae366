namespace Simulation
{
    public interface IShootingComponent
    {
        Dispatcher<IShootingComponent, int> shotIsGoingToBeFired { get; }
        Dispatcher<IShootingComponent, int> shotIsReadyToFire { get; }
        bool justFired { get; set; }
        float lastFireTime { get; set; }
    }
}
