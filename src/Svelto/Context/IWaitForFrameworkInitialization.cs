/*
 * Listener type passed to AddFrameworkInitializationListener, receiving OnFrameworkInitialized.
 */
namespace Svelto.Context
{
    public interface IWaitForFrameworkInitialization
    {
        void OnFrameworkInitialized();
    }
}
