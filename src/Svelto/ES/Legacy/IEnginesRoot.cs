/*
 * Older root that adds and removes both engines and components, each through a matching add and
 * remove pair.
 */
namespace Svelto.ES.Legacy
{
    public interface IEnginesRoot
    {
        void AddEngine(IEngine engine);
        void RemoveEngine(IEngine engine);
        void AddComponent(IComponent component);
        void RemoveComponent(IComponent component);
    }
}
