using Svelto.Context;
using Svelto.IoC;

internal sealed class SinglePlayerSession : IWaitForFrameworkDestruction
{
    [Inject]
    internal SessionStateService SessionState { private get; set; }

    public void Start()
    {
        SessionState.StartSession();
    }

    public void OnFrameworkDestroyed()
    {
        SessionState.EndSession();
    }
}
