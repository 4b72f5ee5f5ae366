/*
 * Execute records a player hit for the snapshot given to Inject, then sends a FireWeaponAtPlayer
 * event carrying that same snapshot, so Inject must run first.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class FireWeaponAtPlayerCommand : IInjectableCommand<object>
{
    PlacedItemSnapshot _data;

    [Inject]
    public NetworkEventSender EventSender { private get; set; }

    [Inject]
    public TowerNetworkService HitProcessor { private get; set; }

    public ICommand Inject(object data)
    {
        _data = data as PlacedItemSnapshot;

        return this;
    }

    public void Execute()
    {
        HitProcessor.RecordSnapshotHit(_data, TargetType.Player);
        EventSender.SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtPlayer, _data);
    }
}
