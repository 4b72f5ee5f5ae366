/*
 * Builds a power bar entity from the given components as two nodes, one used to remove the entity
 * and one carrying its power bar data.
 */
using Svelto.ES;

namespace Simulation
{
	public class PowerBarEntityDescriptor : EntityDescriptor
	{
		private static readonly INodeBuilder[] _nodesToBuild;

		public PowerBarEntityDescriptor(object[] components) : base(_nodesToBuild, components)
		{
		}

		static PowerBarEntityDescriptor()
		{
			_nodesToBuild = new INodeBuilder[2]
			{
				new NodeBuilder<RemoveEntityNode>(),
				new NodeBuilder<PowerBarNode>()
			};
		}
	}
}
