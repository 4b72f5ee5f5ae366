using Svelto.ES;

namespace Simulation
{
    public sealed class RocketLauncherProjectileNode : NodeWithID
    {
        public IHitSomethingComponent hitSomethingComponent;
    }
}
