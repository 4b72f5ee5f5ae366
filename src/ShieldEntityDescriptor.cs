using Svelto.ES;

internal sealed class ShieldEntityDescriptor : EntityDescriptor
{
    private static readonly INodeBuilder[] _nodeBuilders = new INodeBuilder[] { new NodeBuilder<ShieldNode>(), new NodeBuilder<VehicleNode>() };

    public ShieldEntityDescriptor(params object[] components) : base(_nodeBuilders, components)
    {
    }
}
