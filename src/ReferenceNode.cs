/*
 * Node that carries its ID together with an owner reference.
 */
using Svelto.ES;

sealed class ReferenceNode : NodeWithID
{
    public INodeOwner Owner;
}
