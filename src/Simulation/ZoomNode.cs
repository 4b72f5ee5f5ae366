using Svelto.ES;

namespace Simulation
{
    public sealed class ZoomNode : NodeWithID
    {
    }
}
