/*
 * Holds two settable floats, nanoDPS and nanoHPS, for nano projectiles.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface INanoProjectileStats
    {
        float nanoDPS { get; set; }
        float nanoHPS { get; set; }
    }
}
