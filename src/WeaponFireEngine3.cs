/*
 * Handles weapon fire for WeaponNode entities, subscribing to each added node's count-changed
 * event and unsubscribing on removal. When that event fires, the node is looked up by entity id in
 * the node database. The node's fired event, a cooldown message and its item category are then
 * dispatched in that order; ids that are not found are ignored. nodesDB must be set before any
 * event arrives.
 */
using System;
using Mothership;
using Svelto.ES;

internal sealed class WeaponFireEngine3 : INodeEngine<INode>, IEngine, INodesEngine, IQueryableNodeEngine
{
	public WeaponFireEngine3()
	{
	}

	Type[] INodesEngine.AcceptedNodes()
	{
		return new Type[]
		{
			typeof(WeaponNode)
		};
	}

	void INodeEngine<INode>.Add(INode obj)
	{
		if (obj is WeaponNode)
		{
			WeaponNode weaponNode = obj as WeaponNode;
			// Unsubscribing in Remove works because delegates for the same method on the same
			// instance compare equal.
			weaponNode.weaponState.OnCountChanged().subscribers += new Action<ItemSource, int>(this.OnWeaponFired);
		}
	}

	void INodeEngine<INode>.Remove(INode obj)
	{
		if (obj is WeaponNode)
		{
			WeaponNode weaponNode = obj as WeaponNode;
			weaponNode.weaponState.OnCountChanged().subscribers -= new Action<ItemSource, int>(this.OnWeaponFired);
		}
	}

	IEngineNodeDB IQueryableNodeEngine.nodesDB
	{
		set
		{
			this.nodesDB = value;
		}
	}

	private void OnWeaponFired(ItemSource bomberId, int entityId)
	{
		WeaponNode weaponNode;
		if (this.nodesDB.QueryNode<WeaponNode>(entityId, out weaponNode))
		{
			weaponNode.weaponData.GetFiredEvent().Dispatch(ref entityId);
			this.DispatchCooldown(weaponNode);
			ItemCategory itemCategory = weaponNode.itemDescriptor.itemDescriptor.itemCategory;
			weaponNode.weaponState.OnCategoryChanged().Dispatch(ref itemCategory);
		}
	}

	private void DispatchCooldown(WeaponNode weaponNode)
	{
		float weaponCooldown = weaponNode.cooldown.weaponCooldown;
		WeaponFireData2 value = new WeaponFireData2(weaponNode.itemDescriptor.itemDescriptor.itemCategory, weaponCooldown, weaponNode.fireCost.weaponFireCost);
		weaponNode.weaponSlot.OnItemAdded().Dispatch(ref value);
	}

	private IEngineNodeDB nodesDB;
}
