using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponWithLaserPointerNode : NodeWithID
    {
    }
}
