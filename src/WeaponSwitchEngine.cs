/*
 * Keeps the active flag of other players' weapons in step with the weapon each machine is using.
 * Add and Remove group WeaponSwitchNodes that are not owned locally by machine id. Cube change
 * events record the first weapon key in a machine's slot order. Item change events then mark only
 * the node whose descriptor equals the fired weapon as active within that machine's group.
 * Handlers are registered in OnDependenciesInjected and removed in OnFrameworkDestroyed, so events
 * reach the maps only between those two calls.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;

sealed class WeaponSwitchEngine : INodeEngine<INode>, INodesEngine, IDependencyInjectable, IWaitForFrameworkDestruction
{
    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(WeaponSwitchNode) };
    }

    public void Add(INode entity)
    {
        WeaponSwitchNode node = entity as WeaponSwitchNode;

        // Weapons owned by the local player are never tracked here, and Remove skips them in the
        // same way.
        if (node.weaponOwnerComponent.weaponOwnedByMe == false)
        {
            int machine_id = node.weaponOwnerComponent.machineId;
            HashSet<WeaponSwitchNode> hash_set;

            if (!nodes_by_robot_id_.TryGetValue(machine_id, out hash_set))
            {
                hash_set = new HashSet<WeaponSwitchNode>();

                nodes_by_robot_id_[machine_id] = hash_set;
            }

            hash_set.Add(node);

            // A node added after its machine's equip event takes its state at once. For example,
            // if key 40 is recorded, the node whose descriptor key is 40 becomes active and the
            // others become inactive. If nothing is recorded, the flag is left unchanged.
            int equipped_weapon;
            if (equipped_weapon_by_machine_id_.TryGetValue(machine_id, out equipped_weapon))
            {
                int key = ItemDescriptorKey.GenerateKey(node.itemDescriptorComponent.itemDescriptor);
                node.weaponActiveComponent.active = (key == equipped_weapon);
            }
        }
    }

    public void Remove(INode entity)
    {
        WeaponSwitchNode node = entity as WeaponSwitchNode;
        int machine_id = node.weaponOwnerComponent.machineId;
        HashSet<WeaponSwitchNode> hash_set;

        if (node.weaponOwnerComponent.weaponOwnedByMe == false)
        {
            if (nodes_by_robot_id_.TryGetValue(machine_id, out hash_set))
            {
                hash_set.Remove(node);

                // When a machine's last tracked node leaves, both its group and its recorded
                // weapon key are dropped. A later node with the same id therefore starts with no
                // known equip.
                if (hash_set.Count == 0)
                {
                    nodes_by_robot_id_.Remove(machine_id);
                    equipped_weapon_by_machine_id_.Remove(machine_id);
                }
            }
        }
    }

    void HandleWeaponEquip(CubeChangedData robot)
    {
        if (robot.disconnected)
        {
            return;
        }

        // Slots are scanned in order, and the first positive key whose descriptor is a
        // WeaponDescriptor is stored. For keys 0, 12 and 40, where 12 is not a weapon, 40 is
        // stored. If no slot qualifies, any key recorded earlier is kept.
        WeaponSlotOrder weapon_order = robot.Data.shieldState;

        for (int i = 0; i < weapon_order.Count(); i++)
        {
            int key = weapon_order.GetItemDescriptorKeyByIndex(i);

            if (key > 0)
            {
                ItemDescriptor item_descriptor = CubeList.GetItemDescriptorFromCube(key);
                WeaponDescriptor weapon = item_descriptor as WeaponDescriptor;

                if (weapon != null)
                {
                    // The key is stored under ownerIndex, which Add and Remove then look up as a
                    // machine id.
                    equipped_weapon_by_machine_id_[robot.Data.ownerIndex] = key;
                    break;
                }
            }
        }
    }

    void HandleWeaponFired(int machine_id, ItemDescriptor weapon)
    {
        HashSet<WeaponSwitchNode> hash_set;

        if (nodes_by_robot_id_.TryGetValue(machine_id, out hash_set))
        {
            foreach (var node in hash_set)
            {
                // Every node in the group is rewritten, so firing one weapon deactivates the
                // others on that machine.
                node.weaponActiveComponent.active = node.itemDescriptorComponent.itemDescriptor.Equals(weapon);
            }
        }
    }

    public void OnDependenciesInjected()
    {
        DescriptorEvents.AddItemChangeHandler(HandleWeaponFired);
        CubeEvents.AddCubeChangedHandler(HandleWeaponEquip);
    }

    public void OnFrameworkDestroyed()
    {
        DescriptorEvents.RemoveItemChangeHandler(HandleWeaponFired);
        CubeEvents.RemoveCubeChangedHandler(HandleWeaponEquip);
    }

    readonly Dictionary<int, HashSet<WeaponSwitchNode>> nodes_by_robot_id_ = new Dictionary<int, HashSet<WeaponSwitchNode>>(30);

    readonly Dictionary<int, int> equipped_weapon_by_machine_id_ = new Dictionary<int, int>(30);

    [Inject]
    internal ItemEventHub DescriptorEvents
    { private get; set; }

    [Inject]
    internal CubeEventsRegistry CubeEvents
    { private get; set; }

    [Inject]
    internal ICubeList CubeList
    { private get; set; }
}
