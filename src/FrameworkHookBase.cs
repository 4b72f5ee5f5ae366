using Svelto.Context;

internal abstract class FrameworkHookBase : IWaitForFrameworkInitialization
{
    public abstract void OnFrameworkInitialized();
}
