/*
 * Exposes a read-only minimum damage and two distance bounds for laser damage.
 */
namespace Simulation
{
    public interface ILaserWeaponDamage
    {
        float MaxDamageDistance { get; }
        int MinDamage { get; }
        float MinDamageDistance { get; }
    }
}
