/*
 * Holds one settable flag, disabled, for projectile state.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileStateComponent
    {
        bool disabled { get; set; }
    }
}
