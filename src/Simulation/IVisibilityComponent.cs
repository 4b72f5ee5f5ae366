/*
 * Exposes one read-only flag, isHidden, for visibility.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IVisibilityComponent
    {
        bool isHidden { get; }
    }
}
