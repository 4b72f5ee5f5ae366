/*
 * Receives context lifecycle callbacks for creation with the UnityContext holder, initialization
 * and destruction.
 */
namespace Svelto.Context
{
    public interface ICompositionRoot
    {
        void OnContextCreated(UnityContext contextHolder);
        void OnContextInitialized();
        void OnContextDestroyed();
    }
}
