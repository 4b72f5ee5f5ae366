/*
 * Engine taking untyped INode values that lists the node Types it accepts.
 */
using System;

namespace Svelto.ES
{
    public interface INodesEngine : INodeEngine<INode>, IEngine
    {
        Type[] AcceptedNodes();
    }
}
