/*
 * Adds and removes any ITickableBase, which covers the plain, late, physics, end-of-frame and
 * intervaled tickables.
 */
namespace Svelto.Ticker
{
    public interface ITicker
    {
        void Add(ITickableBase tickable);
        void Remove(ITickableBase tickable);
    }
}
