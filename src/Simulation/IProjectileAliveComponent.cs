namespace Simulation
{
    public interface IProjectileAliveComponent
    {
        bool active { get; set; }
        bool justFired { get; set; }
        Dispatcher<IProjectileAliveComponent, int> resetProjectile { get; }
    }
}
