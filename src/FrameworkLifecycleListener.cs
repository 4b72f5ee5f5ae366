using Svelto.Context;

internal sealed class FrameworkLifecycleListener : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    public bool IsFrameworkRunning { get; private set; }

    public void OnFrameworkInitialized()
    {
        IsFrameworkRunning = true;
    }

    public void OnFrameworkDestroyed()
    {
        IsFrameworkRunning = false;
    }
}
