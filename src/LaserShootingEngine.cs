using Simulation;

sealed class LaserShootingEngine : ProjectileShootingEngine<LaserWeaponShootingNode>
{
    public LaserShootingEngine(WeaponFiredObservable weaponFiredObservable) : base(weaponFiredObservable)
    {
    }
}
