/*
 * Listener type passed to AddFrameworkDestructionListener, receiving OnFrameworkDestroyed.
 */
namespace Svelto.Context
{
    public interface IWaitForFrameworkDestruction
    {
        void OnFrameworkDestroyed();
    }
}
