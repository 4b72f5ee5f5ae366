/*
 * Weapon shooting node extended with a component that supplies several shot directions.
 */
namespace Simulation
{
    public class MultiProjectilesWeaponShootingNode : WeaponShootingNode
    {
        public IWeaponShotDirectionsComponent shotDirectionsComponent;
    }
}
