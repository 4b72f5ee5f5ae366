/*
 * Engine told about added and removed nodes of one contravariant node type.
 */
namespace Svelto.ES
{
    public interface INodeEngine<in TNodeType> : IEngine where TNodeType : INode
    {
        void Add(TNodeType node);
        void Remove(TNodeType node);
    }
}
