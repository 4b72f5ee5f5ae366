using Simulation;
using Svelto.ES;

internal sealed class ThrusterInfoNode : NodeWithID
{
    public IMachineOwnerComponent ownerComponent;
}
