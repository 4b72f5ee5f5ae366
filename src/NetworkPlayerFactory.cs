using Svelto.Context;
using Svelto.IoC;

internal sealed class NetworkPlayerFactory : IDependencyInjectable, IWaitForFrameworkDestruction
{
    [Inject]
    internal CubeEventsRegistry PlayerEvents { private get; set; }

    [Inject]
    internal PlayerIdRegistry PlayerIds { private get; set; }

    public void OnDependenciesInjected()
    {
        PlayerEvents.AddRegisteredListener(OnPlayerRegistered);
        PlayerEvents.SubscribePlayerLeft(OnPlayerLeft);
    }

    public void OnFrameworkDestroyed()
    {
        PlayerEvents.RemoveRegisteredListener(OnPlayerRegistered);
        PlayerEvents.UnsubscribePlayerLeft(OnPlayerLeft);
    }

    private void OnPlayerRegistered(ItemRecord record)
    {
        PlayerIds.Add(record.Id);
    }

    private void OnPlayerLeft(ItemRecord record)
    {
        PlayerIds.Remove(record.Id);
    }
}
