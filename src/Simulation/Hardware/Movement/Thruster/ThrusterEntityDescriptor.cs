using Svelto.ES;

namespace Simulation.Hardware.Movement.Thruster
{
    public class ThrusterEntityDescriptor : EntityDescriptor
    {
        private static readonly INodeBuilder[] ENTITY_DESCRIPTOR = new INodeBuilder[]
        {
            new NodeBuilder<RemoveEntityNode>(),
            new NodeBuilder<ThrusterNode>(),
            new NodeBuilder<ThrusterManagerNode>(),
            new NodeBuilder<DiminishingReturnsNode>(),
        };

        public ThrusterEntityDescriptor(object[] implementors)
            : base(ENTITY_DESCRIPTOR, implementors)
        {
        }
    }
}
