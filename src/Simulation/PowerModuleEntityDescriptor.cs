using Svelto.ES;

namespace Simulation
{
    public class PowerModuleEntityDescriptor : EntityDescriptor
    {
        static readonly INodeBuilder[] _nodeBuilders = {
            new NodeBuilder<BoosterNode>()
        };

        public PowerModuleEntityDescriptor(object[] implementors) : base(_nodeBuilders, implementors)
        {
        }
    }
}
