using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponWithoutLaserPointerNode : NodeWithID
    {
    }
}
