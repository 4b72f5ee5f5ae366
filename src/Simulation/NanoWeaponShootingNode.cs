namespace Simulation
{
    public sealed class NanoWeaponShootingNode : WeaponShootingNode
    {
    }
}
