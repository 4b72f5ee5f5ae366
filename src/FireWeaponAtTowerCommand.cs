/*
 * Command that announces a tower shot twice, once as a tower service broadcast and once as a
 * network event, and both carry the snapshot given to Inject.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class FireWeaponAtTowerCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	private PlacedItemSnapshot towerData;

	[Inject]
	public TowerNetworkService TowerService { private get; set; }

	[Inject]
	public NetworkEventSender EventDispatcher { private get; set; }

	public ICommand Inject(object item)
	{
		// An argument that is not a PlacedItemSnapshot becomes null through as, and that null is
		// then passed to both calls.
		this.towerData = item as PlacedItemSnapshot;
		return this;
	}

	public void Execute()
	{
		this.TowerService.broadcastFusionTowerFired(this.towerData, TargetType.FusionTower);

		this.EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtTower, this.towerData);
	}
}
