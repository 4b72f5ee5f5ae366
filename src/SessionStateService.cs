using Svelto.IoC;

internal sealed class SessionStateService
{
    [Inject]
    internal SessionEventService Events { private get; set; }

    public bool IsInSession { get; private set; }

    public void StartSession()
    {
        if (IsInSession)
        {
            return;
        }

        IsInSession = true;
        Events.NotifySessionStarted();
    }

    public void EndSession()
    {
        if (!IsInSession)
        {
            return;
        }

        IsInSession = false;
        Events.NotifySessionEnded();
    }
}
