/*
 * Links weapon and machine nodes owned by the local player to fire events. Add and Remove
 * subscribe and unsubscribe handlers only for owned nodes, so the ownership flags must read the
 * same on both calls for a handler to be removed. A machine state change finds the first weapon
 * node with that machine id and dispatches its fire data and item category. A weapon count change
 * dispatches the fired event once both the weapon node and its machine are found in the node
 * database.
 */
using Svelto.ES;
using Svelto.ES.Legacy;

internal sealed class WeaponFireEngine2 : INodeEngine<INode>, INodesEngine, IQueryableNodeEngine
{
	public System.Type[] AcceptedNodes()
	{
        return new System.Type[]
        {
            typeof(WeaponNode5),typeof(MachineNode)
        };
	}

	public void Add( INode node )
	{
        if (node is WeaponNode5)
        {
            WeaponNode5 weaponNode = node as WeaponNode5;
            if (weaponNode.Owner.weaponOwnedByMe)
            {
                weaponNode.Weapon.OnCountChanged().subscribers += OnWeaponItemChanged;
            }
        }
        else if (node is MachineNode)
        {
            MachineNode machineNode = node as MachineNode;
            if (machineNode.ownerComponent.ownedByMe)
            {
                machineNode.machineData.StateChanged().subscribers += OnMachineStateChanged;
            }
        }
	}

	public void Remove( INode node )
	{
		if (node is WeaponNode5)
        {
            WeaponNode5 weaponNode = node as WeaponNode5;
            if (weaponNode.Owner.weaponOwnedByMe)
            {
                weaponNode.Weapon.OnCountChanged().subscribers -= OnWeaponItemChanged;
            }
        }
        else if (node is MachineNode)
        {
            MachineNode machineNode = node as MachineNode;
            if (machineNode.ownerComponent.ownedByMe)
            {
                machineNode.machineData.StateChanged().subscribers -= OnMachineStateChanged;
            }
        }
	}

	/// <summary>
	/// Only the first weapon node whose machine id matches is handled, because the loop breaks
	/// after it.
	/// </summary>
	private void OnMachineStateChanged(MachineState state, int machineId)
    {
        var weaponNodes = GetNodesDB().QueryNodes<WeaponNode5>();
        for (int i = 0; i < weaponNodes.Count; i++)
        {
            WeaponNode5 weaponNode = weaponNodes[i];
            if (weaponNode.Owner.machineId == machineId)
            {
                DispatchFireData(weaponNode);
                ItemCategory itemCategory = weaponNode.Descriptor.itemDescriptor.itemCategory;
                weaponNode.Weapon.OnCategoryChanged().Dispatch(ref itemCategory);
                break;
            }
        }
    }

	private void OnWeaponItemChanged(ItemSource source, int nodeId)
    {
        WeaponNode5 weaponNode;
        MachineNode machineNode;
        // The machine node is looked up only to confirm that it exists before the fired event is
        // sent.
        if (GetNodesDB().QueryNode<WeaponNode5>(nodeId, out weaponNode) && GetNodesDB().QueryNode<MachineNode>(weaponNode.Owner.machineId, out machineNode))
        {
            DispatchFireTrigger(weaponNode);
        }
    }

	private void DispatchFireTrigger(WeaponNode5 weaponNode)
    {
        int machineId = weaponNode.Owner.machineId;
        weaponNode.Trigger.GetFiredEvent().Dispatch(ref machineId);
    }

	private void DispatchFireData(WeaponNode5 weaponNode)
    {
        float cooldown = weaponNode.Cooldown.weaponCooldown;
        // Packs the category, cooldown and fire cost into one value that is dispatched by
        // reference to the weapon's input.
        WeaponFireData2 fireData = new WeaponFireData2(weaponNode.Descriptor.itemDescriptor.itemCategory, cooldown, weaponNode.FireCost.weaponFireCost);
        weaponNode.Input.OnItemAdded().Dispatch(ref fireData);
    }

	private Svelto.ES.IEngineNodeDB GetNodesDB()
    {
        return engineNodeDB;
    }

	/// <summary>
	/// Write-only. Every handler queries this database, so it has to be set before any subscribed
	/// event fires.
	/// </summary>
	public Svelto.ES.IEngineNodeDB nodesDB
	{
		set
		{
			engineNodeDB = value;
		}
	}

	private Svelto.ES.IEngineNodeDB engineNodeDB;
}
