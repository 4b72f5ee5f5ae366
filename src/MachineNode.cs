using Simulation;
using Svelto.ES;

internal sealed class MachineNode : NodeWithID
{
    public MachineState machineData;
    public IMachineOwnerComponent ownerComponent;
    public abm physicsComponent;
    public rn viewComponent;
}
