/*
 * Accepts engines to be registered with the entity system root.
 */
namespace Svelto.ES
{
    public interface IEnginesRoot
    {
        void AddEngine(IEngine engine);
    }
}
