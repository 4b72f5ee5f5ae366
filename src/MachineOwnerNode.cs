/// <summary>
/// An entity node that holds a machine's data component and owner component as public fields.
/// </summary>
internal sealed class MachineOwnerNode : Svelto.ES.NodeWithID {
	/* Fields */
	public IMachineDataComponent MachineData;
	public Simulation.IMachineOwnerComponent MachineOwner;

	/* Constructors */
	public MachineOwnerNode() {}
}
