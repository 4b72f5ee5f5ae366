/*
 * Lists the four node types a module entity is built from and passes them, with the given
 * implementors, to the base descriptor.
 */
using Svelto.ES;

namespace Simulation
{
    public class ModuleEntityDescriptor : EntityDescriptor
    {
        static readonly INodeBuilder[] _nodeBuilders = {
            new NodeBuilder<RemoveEntityNode>(),
            new NodeBuilder<WeaponOwnerNode2>(),
            new NodeBuilder<WeaponOwnerNode>(),
            new NodeBuilder<HardwareHealthStatusNode>()
        };
        
        public ModuleEntityDescriptor(object[] implementors) : base(_nodeBuilders, implementors)
        { }
    }
}
