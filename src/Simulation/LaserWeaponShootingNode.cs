namespace Simulation
{
    public sealed class LaserWeaponShootingNode : WeaponShootingNode
    {
    }
}
