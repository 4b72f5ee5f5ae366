/*
 * Holds a projectile's settable damage stats: an integer damage plus float ratios and scales for
 * chassis pass-through, conduction, protonium, buff, overclock, initial protonivity and shields.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileDamageStatsComponent
    {
        int damage { get; set; }
        float damageRatioPassedToChassis { get; set; }
        float damageRatioConducted { get; set; }
        float protoniumDamageScale { get; set; }
        float damageBuff { get; set; }
        float overclockBoost { get; set; }
        float initialProtonivity { get; set; }
        float shieldDamageScale { get; set; }
    }
}
