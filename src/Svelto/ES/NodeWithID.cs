namespace Svelto.ES
{
    public class NodeWithID : INode
    {
        public int ID
        {
            get { return _id; }
        }

        internal void SetID(int id)
        {
            _id = id;
        }

        int _id;
    }
}
