/*
 * Describes an entity made of one RemoveEntityNode and one RemovableNode, built from the given
 * implementors. The builder array is static and shared by every instance.
 */
using Simulation;
using Svelto.ES;

internal sealed class RemoveEntityDescriptor : EntityDescriptor
{
    #region Builders

    private static readonly INodeBuilder[] nodesToBuild =
    {
        new NodeBuilder<RemoveEntityNode>(),
        new NodeBuilder<RemovableNode>()
    };

    #endregion

    public RemoveEntityDescriptor(object[] implementors) : base(nodesToBuild, implementors) { }
}
