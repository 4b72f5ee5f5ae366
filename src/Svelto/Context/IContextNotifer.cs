/*
 * Registers framework initialization and destruction listeners, and raises their notifications
 * through the two Notify methods.
 */
namespace Svelto.Context
{
    public interface IContextNotifer
    {
        void NotifyFrameworkInitialized();
        void NotifyFrameworkDeinitialized();
        void AddFrameworkInitializationListener(IWaitForFrameworkInitialization listener);
        void AddFrameworkDestructionListener(IWaitForFrameworkDestruction listener);
    }
}
