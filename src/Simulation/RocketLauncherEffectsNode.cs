using Svelto.ES;

namespace Simulation
{
    public sealed class RocketLauncherEffectsNode : NodeWithID
    {
    }
}
