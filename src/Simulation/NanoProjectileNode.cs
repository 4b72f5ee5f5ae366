namespace Simulation
{
    public sealed class NanoProjectileNode : ProjectileNode
    {
    }
}
