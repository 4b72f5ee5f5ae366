namespace Simulation
{
    public sealed class RocketLauncherShootingNode : WeaponShootingNode
    {
    }
}
