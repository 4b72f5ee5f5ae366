using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.Ticker;

namespace Svelto.ES
{
    public sealed class EnginesRoot : IEnginesRoot, IEntityFactory, IEndOfFrameTickable
    {
        public EnginesRoot(ITicker ticker)
        {
            _nodesDB = new NodeDatabase(_nodesByType, _nodesByTypeAndID);
            ticker.Add(this);
        }

        public void AddEngine(IEngine engine)
        {
            IQueryableNodeEngine queryableEngine = engine as IQueryableNodeEngine;

            if (queryableEngine != null)
            {
                queryableEngine.nodesDB = _nodesDB;
            }

            INodesEngine nodesEngine = engine as INodesEngine;

            if (nodesEngine != null)
            {
                RegisterEngine(nodesEngine, nodesEngine.AcceptedNodes());
                return;
            }

            Type singleNodeType = SingleNodeType(engine.GetType());

            if (singleNodeType != null)
            {
                RegisterEngine((INodeEngine<INode>)engine, new Type[] { singleNodeType });
            }
        }

        public void BuildEntity(int entityId, EntityDescriptor descriptor)
        {
            FasterList<INode> nodes = descriptor.BuildNodes(entityId, RemoveNode);

            for (int i = 0; i < nodes.Count; i++)
            {
                _nodesToAdd.Add(nodes[i]);
            }
        }

        public void EndOfFrameTick(float deltaSec)
        {
            SubmitNodes();
        }

        void SubmitNodes()
        {
            while (_nodesToAdd.Count > 0)
            {
                INode[] nodes = _nodesToAdd.ToArray();
                _nodesToAdd.Clear();

                for (int i = 0; i < nodes.Length; i++)
                {
                    AddNode(nodes[i]);
                }
            }
        }

        void RegisterEngine(INodeEngine<INode> engine, Type[] acceptedNodes)
        {
            for (int i = 0; i < acceptedNodes.Length; i++)
            {
                Type nodeType = acceptedNodes[i];
                FasterList<INodeEngine<INode>> engines;

                if (_enginesByNodeType.TryGetValue(nodeType, out engines) == false)
                {
                    engines = new FasterList<INodeEngine<INode>>();
                    _enginesByNodeType.Add(nodeType, engines);
                }

                if (engines.Contains(engine) == false)
                {
                    engines.Add(engine);
                }
            }
        }

        void AddNode(INode node)
        {
            Type nodeType = node.GetType();
            FasterList<INode> nodes;

            if (_nodesByType.TryGetValue(nodeType, out nodes) == false)
            {
                nodes = new FasterList<INode>();
                _nodesByType.Add(nodeType, nodes);
            }

            nodes.Add(node);

            NodeWithID nodeWithID = node as NodeWithID;

            if (nodeWithID != null)
            {
                Dictionary<int, INode> nodesByID;

                if (_nodesByTypeAndID.TryGetValue(nodeType, out nodesByID) == false)
                {
                    nodesByID = new Dictionary<int, INode>();
                    _nodesByTypeAndID.Add(nodeType, nodesByID);
                }

                nodesByID[nodeWithID.ID] = node;
            }

            FasterList<INodeEngine<INode>> engines;

            if (_enginesByNodeType.TryGetValue(nodeType, out engines))
            {
                INodeEngine<INode>[] enginesToNotify = engines.ToArray();

                for (int i = 0; i < enginesToNotify.Length; i++)
                {
                    enginesToNotify[i].Add(node);
                }
            }
        }

        void RemoveNode(INode node)
        {
            if (_nodesToAdd.Remove(node))
            {
                return;
            }

            Type nodeType = node.GetType();
            FasterList<INode> nodes;

            if (_nodesByType.TryGetValue(nodeType, out nodes) == false || nodes.Remove(node) == false)
            {
                return;
            }

            NodeWithID nodeWithID = node as NodeWithID;
            Dictionary<int, INode> nodesByID;

            if (nodeWithID != null && _nodesByTypeAndID.TryGetValue(nodeType, out nodesByID))
            {
                INode indexedNode;

                if (nodesByID.TryGetValue(nodeWithID.ID, out indexedNode) && indexedNode == node)
                {
                    nodesByID.Remove(nodeWithID.ID);
                }
            }

            FasterList<INodeEngine<INode>> engines;

            if (_enginesByNodeType.TryGetValue(nodeType, out engines))
            {
                INodeEngine<INode>[] enginesToNotify = engines.ToArray();

                for (int i = 0; i < enginesToNotify.Length; i++)
                {
                    enginesToNotify[i].Remove(node);
                }
            }
        }

        static Type SingleNodeType(Type engineType)
        {
            for (Type type = engineType.BaseType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(SingleNodeEngine<>))
                {
                    return type.GetGenericArguments()[0];
                }
            }

            return null;
        }

        readonly Dictionary<Type, FasterList<INodeEngine<INode>>> _enginesByNodeType = new Dictionary<Type, FasterList<INodeEngine<INode>>>();
        readonly Dictionary<Type, FasterList<INode>> _nodesByType = new Dictionary<Type, FasterList<INode>>();
        readonly Dictionary<Type, Dictionary<int, INode>> _nodesByTypeAndID = new Dictionary<Type, Dictionary<int, INode>>();
        readonly FasterList<INode> _nodesToAdd = new FasterList<INode>();
        readonly NodeDatabase _nodesDB;
    }
}
