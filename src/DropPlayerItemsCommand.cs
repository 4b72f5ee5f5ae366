/*
 * Takes a number through Inject and uses it to find a player entity. Every item that entity's
 * inventory reports is dropped onto its rigidbody through the injected drop service. The machine
 * root above the player's view is then deactivated. Inject must run before Execute, or the lookup
 * uses -1.
 */
using System.Linq;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.IoC;

internal sealed class DropPlayerItemsCommand : IInjectableCommand<int>, ICommand
{
    /// <summary>
    /// Holds the injected value, which stays -1 until Inject is called.
    /// </summary>
    private int _entityId = -1;

    [Inject]
    internal ParentChildIndex PlayerLookup { private get; set; }

    [Inject]
    internal GameObjectMap PlayerViewProvider { private get; set; }

    [Inject]
    internal TargetRigidbodyRegistry PlayerPhysicsProvider { private get; set; }

    [Inject]
    internal ColliderLookup PlayerStatusProvider { private get; set; }

    [Inject]
    internal MachineRegistry PlayerInventoryProvider { private get; set; }

    [Inject]
    internal CommandContext ItemDropService { private get; set; }

    [Inject]
    internal ITargetRegistry PlayerEffectsService { private get; set; }

    [Inject]
    internal IMachineTeleportAudio TeleportAudio { private get; set; }

    public ICommand Inject(int numberofPlayers)
    {
        _entityId = numberofPlayers;

        return this;
    }

    public void Execute()
    {
        RemoveLastAvatarsFromGroup(_entityId);
    }

    private void RemoveLastAvatarsFromGroup(int numberOfPlayersInGroup)
    {
        // The injected value keys the parent-child index to get the entity ID. That ID then keys
        // the physics, view and inventory lookups, all under TargetType.Player.
        var entityID = PlayerLookup.GetValue(TargetType.Player, numberOfPlayersInGroup);

        var body = PlayerPhysicsProvider.GetRigidbody(TargetType.Player, entityID);
        var characterView = PlayerViewProvider.GetObject(TargetType.Player, entityID);
        var characterGO = characterView.transform;
        var ragDollGO = GameObjectResolver.FindMachineRoot(characterGO).gameObject;
        var inventory = PlayerInventoryProvider.Get(TargetType.Player, entityID);
        var items = inventory.GetPlayers();
        // Items are copied into a new FasterList sized to the count before the drop. When there
        // are no items, the drop call is skipped, but the root is still deactivated below.
        if (items.Count > 0)
        {
            var itemList = new FasterList<InventoryItem>(items.Count);
            itemList.AddRange(items.ToArray());
            ItemDropService.DropItems(itemList, body, TargetType.Player, numberOfPlayersInGroup);
        }

        ragDollGO.SetActive(false);
    }
}
