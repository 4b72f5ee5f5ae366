/*
 * Keeps the health nodes of weapons owned by this client and forwards item-descriptor events when
 * weapons are destroyed or re-enabled. Add subscribes to each owned node's destroyed and enabled
 * events, then stores the node both in nodesById and in HardwareHealthRegistry under its item
 * descriptor. On destruction the node leaves the registry; if RemoveNode returns 0, the descriptor
 * goes to the disabled notifier. On re-enable the node rejoins the registry; if AddNode returns 1,
 * the descriptor goes to the repaired observer. Nodes not owned by this client are skipped in
 * every method.
 */
using HardwareHealthStatusComponent = Simulation.IWeaponHealthStatusComponent;
using Simulation;
using Svelto.ES;
using Svelto.IoC;

using System;
using System.Collections.Generic;

internal sealed class HardwareHealthEngine : INodeEngine<INode>, INodesEngine
{
    private ItemUnequippedNotifier weaponsDisabledObserver;
    private ObserverContext2 weaponsRepairedObserver;
    private HardwareHealthRegistry healthRegistry;
    /// <summary>
    /// The handlers receive only a node id, so they look up the node here.
    /// </summary>
    private Dictionary<Int32, HardwareHealthStatusNode> nodesById;
    private ITargetRegistry healthService;

    public HardwareHealthEngine(ItemUnequippedNotifier nberOfWeaponsDisabledEngine, ObserverContext2 numberOfWeaponsRepairedEngine)
    {
        healthRegistry = new HardwareHealthRegistry();
        nodesById = new Dictionary<int, HardwareHealthStatusNode>();
        weaponsDisabledObserver = nberOfWeaponsDisabledEngine;
        weaponsRepairedObserver = numberOfWeaponsRepairedEngine;
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof (HardwareHealthStatusNode)
        };
    }

    /// <summary>
    /// The cast relies on AcceptedNodes admitting only HardwareHealthStatusNode. Dictionary.Add
    /// throws if the same ID is added twice.
    /// </summary>
    public void Add(INode node)
    {
        HardwareHealthStatusNode weaponHealthStatusNode = node as HardwareHealthStatusNode;
        if (!weaponHealthStatusNode.ownerComponent.weaponOwnedByMe)
            return;
        weaponHealthStatusNode.healthStatusComponent.weaponDestroyed.subscribers += new Action<HardwareHealthStatusComponent, int>(this.OnWeaponDestroyed);
        weaponHealthStatusNode.healthStatusComponent.weaponEnabled.subscribers += new Action<HardwareHealthStatusComponent, int>(this.OnWeaponEnabled);
        this.healthRegistry.AddNode(weaponHealthStatusNode.itemDescriptorComponent.itemDescriptor, weaponHealthStatusNode.ID, weaponHealthStatusNode);
        this.nodesById.Add(weaponHealthStatusNode.ID, weaponHealthStatusNode);
    }

    public void Remove(INode node)
    {
        HardwareHealthStatusNode weaponHealthStatusNode = node as HardwareHealthStatusNode;
        if (!weaponHealthStatusNode.ownerComponent.weaponOwnedByMe)
            return;
        // Unsubscribing with a new delegate works because delegate removal matches on target and
        // method. Remove calls RemoveNode even if a destroy event already took the node out of the
        // registry.
        weaponHealthStatusNode.healthStatusComponent.weaponDestroyed.subscribers -= new Action<HardwareHealthStatusComponent, int>(this.OnWeaponDestroyed);
        weaponHealthStatusNode.healthStatusComponent.weaponEnabled.subscribers -= new Action<HardwareHealthStatusComponent, int>(this.OnWeaponEnabled);
        this.healthRegistry.RemoveNode(weaponHealthStatusNode.itemDescriptorComponent.itemDescriptor, weaponHealthStatusNode.ID);
        this.nodesById.Remove(weaponHealthStatusNode.ID);
    }

    private void OnWeaponDestroyed(HardwareHealthStatusComponent component, int nodeId)
    {
        HardwareHealthStatusNode hardwareHealthStatusNode = this.nodesById[nodeId];
        if (!hardwareHealthStatusNode.ownerComponent.weaponOwnedByMe)
            return;
        ItemDescriptor itemDescriptor = hardwareHealthStatusNode.itemDescriptorComponent.itemDescriptor;
        // Any return value other than 0 ends here without a dispatch.
        if (this.healthRegistry.RemoveNode(itemDescriptor, nodeId) != 0)
            return;
        this.weaponsDisabledObserver.Dispatch(ref itemDescriptor);
    }

    private void OnWeaponEnabled(HardwareHealthStatusComponent component, int nodeId)
    {
        HardwareHealthStatusNode hardwareHealthStatusNode = this.nodesById[nodeId];
        if (!hardwareHealthStatusNode.ownerComponent.weaponOwnedByMe)
            return;
        ItemDescriptor itemDescriptor = hardwareHealthStatusNode.itemDescriptorComponent.itemDescriptor;
        // Only a return of exactly 1 leads to the dispatch. Dispatch takes the descriptor by ref,
        // so a local copy is passed.
        if (this.healthRegistry.AddNode(itemDescriptor, nodeId, hardwareHealthStatusNode) != 1)
            return;
        this.weaponsRepairedObserver.Dispatch(ref itemDescriptor);
    }

    [Inject]
    internal ITargetRegistry HealthService
    {
        private get
        {
            return this.healthService;
        }
        set
        {
            this.healthService = value;
        }
    }
}
