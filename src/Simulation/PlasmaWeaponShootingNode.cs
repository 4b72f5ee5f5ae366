namespace Simulation
{
    public sealed class PlasmaWeaponShootingNode : WeaponShootingNode
    {
    }
}
