using Simulation;

sealed class NanoShootingEngine : ProjectileShootingEngine<NanoWeaponShootingNode>
{
    public NanoShootingEngine(WeaponFiredObservable weaponFiredObservable) : base(weaponFiredObservable)
    {
    }
}
