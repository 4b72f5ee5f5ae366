namespace Svelto.ES
{
    public abstract class SingleNodeEngine<TNodeType> : INodeEngine<INode> where TNodeType : class, INode
    {
        void INodeEngine<INode>.Add(INode node)
        {
            Add(node as TNodeType);
        }

        void INodeEngine<INode>.Remove(INode node)
        {
            Remove(node as TNodeType);
        }

        protected abstract void Add(TNodeType node);
        protected abstract void Remove(TNodeType node);
    }
}
