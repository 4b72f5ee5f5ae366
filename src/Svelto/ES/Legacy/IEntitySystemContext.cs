/*
 * Adds and removes components in the older entity system context.
 */
namespace Svelto.ES.Legacy
{
    public interface IEntitySystemContext
    {
        void AddComponent(IComponent component);
        void RemoveComponent(IComponent component);
    }
}
