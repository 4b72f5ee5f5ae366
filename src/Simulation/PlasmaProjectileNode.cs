using Svelto.ES;

namespace Simulation
{
    public sealed class PlasmaProjectileNode : NodeWithID
    {
        public IHitSomethingComponent hitSomethingComponent;
    }
}
