/*
 * Answers node queries from two dictionaries passed in by the caller: one holds node lists by
 * type, the other holds nodes by type and id, and the constructor keeps those dictionaries rather
 * than copies. A type with no entry yields an empty list or a shared empty dictionary; the out
 * version of QueryNode then returns false, and the other QueryNode throws with a resolved message.
 * Found nodes are cast to T, so an entry of another type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ES;
using Fabric;

sealed class NodeDatabase : Svelto.ES.IEngineNodeDB
{
    internal NodeDatabase(Dictionary<System.Type, FasterList<INode>> nodesengineType, Dictionary<System.Type, Dictionary<int, INode>> nodesindexes)
    {
        nodesByType = nodesengineType;
        indexedNodesByType = nodesindexes;
    }

    public FasterReadOnlyListCast<INode, T> QueryNodes<T>() where T : INode
    {
        var type = typeof(T);
        if (nodesByType.ContainsKey(type) == false)
            return new FasterReadOnlyListCast<INode, T>(FasterReadOnlyListCast<INode, T>.DefaultList);

        return new FasterReadOnlyListCast<INode, T>(nodesByType[type]);
    }

    public ReadOnlyDictionary<int, INode> QueryIndexableNodes<T>() where T : INode
    {
        var type = typeof(T);
        if (indexedNodesByType.ContainsKey(type) == false)
            return emptyIndexedNodes;

        // Each call wraps the stored dictionary in a new ReadOnlyDictionary.
        return new ReadOnlyDictionary<int, INode>(indexedNodesByType[type]);
    }

    public bool QueryNode<T>(int id, out T node) where T : INode
    {
        var type = typeof(T);
        INode obtainedNode;
        if (indexedNodesByType.ContainsKey(type) && indexedNodesByType[type].TryGetValue(id, out obtainedNode))
        {
            node = (T)obtainedNode;
            return true;
        }

        node = default(T);
        return false;
    }

    public T QueryNode<T>(int id) where T : INode
    {
        var type = typeof(T);
        INode obtainedNode;

        if (indexedNodesByType.ContainsKey(type))
        {
            if (indexedNodesByType[type].TryGetValue(id, out obtainedNode))
                return (T)obtainedNode;
        }

        throw new System.Exception(StringResolver.ResolveString(1518515705));
    }

    Dictionary<System.Type, FasterList<INode>> nodesByType;
    Dictionary<System.Type, Dictionary<int, INode>> indexedNodesByType;

    readonly ReadOnlyDictionary<int, INode> emptyIndexedNodes =
        new ReadOnlyDictionary<int, INode>(new Dictionary<int, INode>());
}
