/*
 * Exposes a single read-only integer level for a movement part.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement
{
    public interface IPartLevelComponent
    {
        int level { get; }
    }
}
