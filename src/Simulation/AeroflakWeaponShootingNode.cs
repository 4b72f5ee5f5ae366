namespace Simulation
{
    public sealed class AeroflakWeaponShootingNode : WeaponShootingNode
    {
    }
}
