using System;
using System.Collections.Generic;
using System.Reflection;
using Svelto.DataStructures;

namespace Svelto.ES
{
    public class EntityDescriptor
    {
        protected EntityDescriptor(INodeBuilder[] nodesToBuild, params object[] componentsImplementor)
        {
            _nodesToBuild = nodesToBuild;
            _implementors = componentsImplementor;
        }

        internal FasterList<INode> BuildNodes(int id, Action<INode> removeAction)
        {
            FasterList<INode> nodes = new FasterList<INode>();

            Action removeEntity = () =>
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    removeAction(nodes[i]);
                }

                nodes.Clear();
            };

            for (int i = 0; i < _implementors.Length; i++)
            {
                IRemoveEntityComponent removeComponent = _implementors[i] as IRemoveEntityComponent;

                if (removeComponent != null)
                {
                    removeComponent.removeEntity = removeEntity;
                }
            }

            for (int i = 0; i < _nodesToBuild.Length; i++)
            {
                NodeWithID node = _nodesToBuild[i].Build(id);
                FillNode(node);
                nodes.Add(node);
            }

            return nodes;
        }

        void FillNode(INode node)
        {
            FieldInfo[] fields = NodeFields(node.GetType());

            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];
                object implementor = FindImplementor(field.FieldType);

                if (implementor == null)
                {
                    throw new InvalidOperationException(string.Concat("Svelto.ES: no implementor of ", field.FieldType.Name, " for node ", node.GetType().Name, " in ", GetType().Name));
                }

                field.SetValue(node, implementor);
            }
        }

        object FindImplementor(Type componentType)
        {
            for (int i = 0; i < _implementors.Length; i++)
            {
                object implementor = _implementors[i];

                if (implementor != null && componentType.IsInstanceOfType(implementor))
                {
                    return implementor;
                }
            }

            return null;
        }

        static FieldInfo[] NodeFields(Type nodeType)
        {
            FieldInfo[] fields;

            if (_fieldsByNodeType.TryGetValue(nodeType, out fields) == false)
            {
                fields = nodeType.GetFields(BindingFlags.Public | BindingFlags.Instance);
                _fieldsByNodeType[nodeType] = fields;
            }

            return fields;
        }

        static readonly Dictionary<Type, FieldInfo[]> _fieldsByNodeType = new Dictionary<Type, FieldInfo[]>();

        readonly INodeBuilder[] _nodesToBuild;
        readonly object[] _implementors;
    }
}
