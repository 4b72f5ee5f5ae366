/*
 * Builds a rail projectile entity from the given components as three nodes, one for removal, one
 * with projectile state and one for its trail.
 */
using Svelto.ES;

namespace Simulation
{
	public class RailProjectileEntityDescriptor : EntityDescriptor
	{
		private static readonly INodeBuilder[] _nodesToBuild;

		public RailProjectileEntityDescriptor(object[] components) : base(_nodesToBuild, components)
		{
		}

		static RailProjectileEntityDescriptor()
		{
			_nodesToBuild = new INodeBuilder[3]
			{
				new NodeBuilder<RemoveEntityNode>(),
				new NodeBuilder<RailProjectileNode>(),
				new NodeBuilder<RailProjectileTrailNode>()
			};
		}
	}
}
