/*
 * Exposes one read-only flag, active, for enable state.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IEnabledComponent
    {
        bool active { get; }
    }
}
