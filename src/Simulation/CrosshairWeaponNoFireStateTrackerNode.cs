using Svelto.ES;

namespace Simulation
{
    public sealed class CrosshairWeaponNoFireStateTrackerNode : NodeWithID
    {
    }
}
