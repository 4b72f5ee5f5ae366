/*
 * Receives a parameterless IntervaledTick call.
 */
namespace Svelto.Ticker
{
    public interface IIntervaledTickable : ITickableBase
    {
        void IntervaledTick();
    }
}
