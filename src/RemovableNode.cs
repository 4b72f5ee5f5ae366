using Svelto.ES;

internal sealed class RemovableNode : NodeWithID
{
}
