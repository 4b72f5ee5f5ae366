/// <summary>
/// Describes a machine entity as a fixed list of ten node builders, one per node type. The static
/// array is shared by every instance, and the constructor passes it to the base descriptor with the
/// implementor objects given for that entity.
/// </summary>
internal sealed class MachineEntityDescriptor : Svelto.ES.EntityDescriptor {
	/* Fields */
	private static readonly Svelto.ES.INodeBuilder[] EntityDescriptorNodes = new Svelto.ES.INodeBuilder[] { new Svelto.ES.NodeBuilder<Simulation.RemoveEntityNode>(), new Svelto.ES.NodeBuilder<MachineNode>(), new Svelto.ES.NodeBuilder<MachineOwnerNode>(), new Svelto.ES.NodeBuilder<Simulation.MachineInputNode>(), new Svelto.ES.NodeBuilder<Simulation.MachineGroundedNode>(), new Svelto.ES.NodeBuilder<ThrusterInfoNode>(), new Svelto.ES.NodeBuilder<Simulation.Hardware.Movement.Thruster.MachineThrusterAudioNode>(), new Svelto.ES.NodeBuilder<Simulation.Hardware.Movement.Rotors.MachineRotorNode>(), new Svelto.ES.NodeBuilder<Simulation.Hardware.Movement.Rotors.MachineRotorGraphicsNode>(), new Svelto.ES.NodeBuilder<Simulation.Hardware.Movement.Rotors.MachineRotorAudioNode>(), };

	/* Constructors */
	public MachineEntityDescriptor( params object[] implementors ) : base( EntityDescriptorNodes, implementors ) { }
}
