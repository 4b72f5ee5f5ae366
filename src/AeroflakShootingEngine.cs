using Simulation;

sealed class AeroflakShootingEngine : ProjectileShootingEngine<AeroflakWeaponShootingNode>
{
    public AeroflakShootingEngine(WeaponFiredObservable weaponFiredObservable) : base(weaponFiredObservable)
    {
    }
}
