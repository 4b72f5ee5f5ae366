/*
 * Mutable holder for the parts, colliders, renderers and state objects of one machine; only info
 * is created up front, and every other reference stays null until assigned.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class MachineContext
{
	public MachineModel model;

	public MachineInfo info = new MachineInfo();

	public FasterList<InventoryItem> colliders;

	public FasterList<Transform> transforms;

	public List<RigidbodyStripper> trackedItems;

	public WeaponRaycast weaponRaycast;

	public GameObject machineObject;

	public List<MachineInputWrapperRemoteClient> remoteInputs;

	public ColliderPool partsLayout;

	public SphereTriggerController damageModel;

	public BadgeEventSource healthState;

	public FasterList<Renderer> renderers;

	/// <summary>
	/// Stays -1 until an owner index is assigned.
	/// </summary>
	public int ownerIndex = -1;

	public WeaponSlotOrder shieldState;
}
