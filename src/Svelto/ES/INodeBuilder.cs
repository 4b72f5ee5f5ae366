/*
 * Builds a NodeWithID for a given integer id.
 */
namespace Svelto.ES
{
    public interface INodeBuilder
    {
        NodeWithID Build(int id);
    }
}
