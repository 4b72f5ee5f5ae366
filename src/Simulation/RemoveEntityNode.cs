using Svelto.ES;

namespace Simulation
{
    public sealed class RemoveEntityNode : NodeWithID
    {
    }
}
