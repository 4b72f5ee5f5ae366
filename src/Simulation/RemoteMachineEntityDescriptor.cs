/*
 * Builds a remote machine entity from the given components as a removal node, machine and owner
 * nodes, and rotor nodes for rotor state, graphics and audio.
 */
using Simulation.Hardware.Movement.Rotors;
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public class RemoteMachineEntityDescriptor : EntityDescriptor
	{
		private static readonly INodeBuilder[] _nodesToBuild;

		public RemoteMachineEntityDescriptor(object[] components) : base(_nodesToBuild, components)
		{
		}

		static RemoteMachineEntityDescriptor()
		{
			_nodesToBuild = new INodeBuilder[6]
			{
				new NodeBuilder<RemoveEntityNode>(),
				new NodeBuilder<MachineNode>(),
				new NodeBuilder<MachineOwnerNode>(),
				new NodeBuilder<MachineRotorNode>(),
				new NodeBuilder<MachineRotorGraphicsNode>(),
				new NodeBuilder<MachineRotorAudioNode>()
			};
		}
	}
}
