/*
 * Describes an entity built from the given implementors as a single WheelColliderNode; all
 * instances share the builder array.
 */
using Svelto.ES;
using Simulation;

internal sealed class WheelColliderEntityDescriptor : EntityDescriptor
{
	static readonly INodeBuilder[] nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<WheelColliderNode>()
	};

	public WheelColliderEntityDescriptor(params object[] implementors) : base(nodesToBuild, implementors)
	{
	}
}
