namespace Svelto.ES
{
    public class NodeBuilder<NodeType> : INodeBuilder where NodeType : NodeWithID, new()
    {
        public NodeWithID Build(int id)
        {
            NodeType node = new NodeType();
            node.SetID(id);
            return node;
        }
    }
}
