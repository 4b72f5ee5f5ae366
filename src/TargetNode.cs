/*
 * Entity node with an ID that carries one target component.
 */
using Svelto.ES;

internal sealed class TargetNode : NodeWithID
{
    public TargetComponent targetComponent;
}
