namespace Simulation
{
    public interface IWeaponDamageComponent
    {
        internal HitResult[] hitResults { get; set; }
        int numHits { get; set; }
        int hitDepth { get; }
        Dispatcher<IWeaponDamageComponent, int> weaponDamage { get; }
    }
}
