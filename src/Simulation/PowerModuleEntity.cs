/*
 * Unity component for a power module that keeps an owner id and item descriptor set through
 * internal setters. It reports them, along with whether its game object is active in the
 * hierarchy, through explicit interface members.
 */
using UnityEngine;

namespace Simulation
{
	public class PowerModuleEntity : MonoBehaviour, IEnabledComponent, IItemDescriptorComponent, IPowerModuleOwnerComponent
	{
		/// <summary>
		/// Stays -1 until SetOwner is called.
		/// </summary>
		private int _ownerId = -1;

		private uint _cubeHashCode;

		private ItemDescriptor _itemDescriptor;

		int IPowerModuleOwnerComponent.ownerId => _ownerId;

		bool IEnabledComponent.active => base.gameObject.activeInHierarchy;

		ItemDescriptor IItemDescriptorComponent.itemDescriptor => _itemDescriptor;

		internal void SetOwner(int ownerId)
		{
			_ownerId = ownerId;
		}

		internal void SetCubeHashCode(uint cubeHashCode)
		{
			_cubeHashCode = cubeHashCode;
		}

		internal void SetBoosterDescriptor(ItemDescriptor itemDescriptor)
		{
			_itemDescriptor = itemDescriptor;
		}
	}
}
