using Svelto.Command;
using Svelto.IoC;

internal sealed class TeamBaseHitEngine : IInjectableCommand<object>
{
    private PlacedItemSnapshot _hitData;

    [Inject]
    public TowerNetworkService HitProcessor { private get; set; }

    [Inject]
    public NetworkEventSender EventSender { private get; set; }

    public ICommand Inject(object data)
    {
        _hitData = data as PlacedItemSnapshot;
        return this;
    }

    public void Execute()
    {
        HitProcessor.RecordSnapshotHit(_hitData, TargetType.TeamBase);
        EventSender.SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtBase, _hitData);
    }
}
