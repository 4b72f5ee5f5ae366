/*
 * Engine given a set-only IEngineNodeDB through which it can query nodes.
 */
namespace Svelto.ES
{
    public interface IQueryableNodeEngine : IEngine
    {
        IEngineNodeDB nodesDB { set; }
    }
}
