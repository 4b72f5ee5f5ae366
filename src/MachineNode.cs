using Simulation;
using Svelto.ES;

/// <summary>
/// Bundles a machine's state with its owner, physics and view components.
/// </summary>
internal sealed class MachineNode : NodeWithID
{
    public MachineState machineData;
    public IMachineOwnerComponent ownerComponent;
    public IVolumeControl2 physicsComponent;
    public rn viewComponent;
}
