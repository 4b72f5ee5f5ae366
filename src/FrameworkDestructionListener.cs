/*
 * Feeds the player list of every avatar-change broadcast into the inherited OnRecordsLoaded. It
 * subscribes once dependencies are injected and unsubscribes on framework destruction, so Context
 * must be injected before either call.
 */
using Svelto.Context;
using Svelto.IoC;
internal sealed class FrameworkDestructionListener : PlayerRosterService, IWaitForFrameworkDestruction
{
    private Broadcaster _context;
    [Inject]
    internal Broadcaster Context
    {
        private get
        {
            return _context;
        }
        set
        {
            _context = value;
        }
    }
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Context.RemoveListener(OnAvatarChanged);
    }
    public override void OnDependenciesInjected()
    {
        Context.AddListener(OnAvatarChanged);
    }
    private void OnAvatarChanged(AvatarChangedArgs data)
    {
        OnRecordsLoaded(data.players);
    }
}
