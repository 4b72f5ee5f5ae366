namespace Svelto.ES
{
    public interface INode
    {
    }
}
