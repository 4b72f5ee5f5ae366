/*
 * Queries nodes by type in three ways. It can return an id-indexed read-only dictionary, a single
 * node by id in try-style or direct form, or a typed read-only list.
 */
using Svelto.DataStructures;

namespace Svelto.ES
{
    public interface IEngineNodeDB
    {
        ReadOnlyDictionary<int, INode> QueryIndexableNodes<T>() where T : INode;
        bool QueryNode<T>(int id, out T node) where T : INode;
        T QueryNode<T>(int id) where T : INode;
        FasterReadOnlyListCast<INode, T> QueryNodes<T>() where T : INode;
    }
}
