/*
 * Computes per-frame aim inaccuracy for the local player's weapons of the currently selected item.
 * Add and Remove keep owned weapon nodes grouped by ItemDescriptor and hold the local machine's
 * input; selecting an item through ItemEventHub copies that group into activeWeapons. Each Tick
 * smooths every active weapon's velocity, raises or recovers its repeat-fire and movement
 * modifiers, and adds airborne inaccuracy from the node database. It then writes totalAccuracy and
 * crosshairAccuracyModifier back to the weapon. Tick needs the local machine input to be set once
 * any weapon is active.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class WeaponAccuracyEngine : INodesEngine, IQueryableNodeEngine, INodeEngine<INode>, IEngine, ITickable, ITickableBase, IDependencyInjectable, IWaitForFrameworkDestruction
{
	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.ItemSelectionEvents.AddItemHandler(new Action<int, ItemDescriptor>(this.SelectItem));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.ItemSelectionEvents.RemoveItemHandler(new Action<int, ItemDescriptor>(this.SelectItem));
	}

	[Inject]
	internal ItemEventHub ItemSelectionEvents
	{
		get
		{
			return this.itemSelectionEvents;
		}
		set
		{
			this.itemSelectionEvents = value;
		}
	}

	public WeaponAccuracyEngine()
	{
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(WeaponAccuracyNode),
			typeof(MachineInputNode)
		};
	}

	/// <summary>
	/// Only weapons owned by the local player that are not TeslaRam items are tracked. They are
	/// grouped by ItemDescriptor, then by node ID, and a repeated ID throws from Dictionary.Add. A
	/// weapon of the selected item triggers a reselect, so activeWeapons includes it.
	/// </summary>
	public void Add(INode node)
	{
		WeaponAccuracyNode weaponAccuracyNode = node as WeaponAccuracyNode;
		if (weaponAccuracyNode != null)
		{
			if (weaponAccuracyNode.ownerComponent.weaponOwnedByMe && weaponAccuracyNode.itemCategory.itemCategory != ItemCategory.TeslaRam)
			{
				ItemDescriptor itemDescriptor = weaponAccuracyNode.itemDescriptorComponent.itemDescriptor;
				Dictionary<int, WeaponAccuracyNode> dictionary;
				if (!this.weaponsByItem.TryGetValue(itemDescriptor, out dictionary))
				{
					dictionary = new Dictionary<int, WeaponAccuracyNode>(16);
					this.weaponsByItem[itemDescriptor] = dictionary;
				}
				dictionary.Add(weaponAccuracyNode.ID, weaponAccuracyNode);
				if (itemDescriptor.Equals(this.selectedItem))
				{
					this.SelectItem(weaponAccuracyNode.ownerComponent.machineId, this.selectedItem);
				}
			}
		}
		else
		{
			MachineInputNode machineInputNode = node as MachineInputNode;
			if (machineInputNode != null && machineInputNode.ownerComponent.ownedByMe)
			{
				this.machineInput = machineInputNode.machineInput;
			}
		}
	}

	/// <summary>
	/// Empty groups are dropped, and reselecting the current item rebuilds activeWeapons without
	/// the removed node. Removal runs for every weapon node, owned or not.
	/// </summary>
	public void Remove(INode node)
	{
		WeaponAccuracyNode weaponAccuracyNode = node as WeaponAccuracyNode;
		if (weaponAccuracyNode != null)
		{
			ItemDescriptor itemDescriptor = weaponAccuracyNode.itemDescriptorComponent.itemDescriptor;
			Dictionary<int, WeaponAccuracyNode> dictionary;
			if (this.weaponsByItem.TryGetValue(itemDescriptor, out dictionary))
			{
				dictionary.Remove(weaponAccuracyNode.ID);
				if (dictionary.Count == 0)
				{
					this.weaponsByItem.Remove(itemDescriptor);
				}
			}
			if (itemDescriptor.Equals(this.selectedItem))
			{
				this.SelectItem(weaponAccuracyNode.ownerComponent.machineId, this.selectedItem);
			}
		}
		else
		{
			MachineInputNode machineInputNode = node as MachineInputNode;
			if (machineInputNode != null && machineInputNode.ownerComponent.ownedByMe)
			{
				this.machineInput = null;
			}
		}
	}

	public void Tick(float deltaTime)
	{
		for (int i = 0; i < this.activeWeapons.Count; i++)
		{
			WeaponAccuracyNode weaponAccuracyNode = this.activeWeapons[i];
			IWeaponAccuracyStatsComponent weaponAccuracyStats = weaponAccuracyNode.weaponAccuracyStats;
			IWeaponAccuracyModifierComponent weaponAccuracyModifier = weaponAccuracyNode.weaponAccuracyModifier;
			// Movement is refreshed first, so UpdateMovementModifier sees this frame's smoothed
			// velocity.
			this.UpdateWeaponMovement(weaponAccuracyNode.weaponMovement, weaponAccuracyNode.transformComponent.T);
			this.UpdateRepeatFireModifier(weaponAccuracyStats, weaponAccuracyModifier, weaponAccuracyNode.shootingComponent);
			this.UpdateMovementModifier(weaponAccuracyStats, weaponAccuracyModifier, weaponAccuracyNode.weaponMovement.velocity, weaponAccuracyNode.aimingComponent.sqrRotationVelocity, weaponAccuracyNode.aimingComponent.changingAimQuickly);
			float num = this.GetAirborneInaccuracy(weaponAccuracyNode.ownerComponent.machineId, weaponAccuracyStats);
			// Example: base 1, airborne 0, a movement modifier of 0.5 on 4 degrees and a
			// repeat-fire modifier of 0.25 on 8 degrees give 1 + 0 + 2 + 2 = 5 degrees.
			weaponAccuracyModifier.totalAccuracy = weaponAccuracyStats.baseInAccuracyDegrees + num + weaponAccuracyModifier.movementAccuracyModifier * weaponAccuracyStats.movementInAccuracyDegrees + weaponAccuracyModifier.repeatFiringModifier * weaponAccuracyStats.repeatFireInAccuracyTotalDegrees;
			weaponAccuracyModifier.crosshairAccuracyModifier = this.ComputeCrosshairModifier(weaponAccuracyStats, weaponAccuracyModifier, num);
		}
	}

	/// <summary>
	/// Weights each modifier, and the airborne term, by its share of the variable inaccuracy; the
	/// result is 0 when that total is 0 or less. Example: movement 4, repeat 8 and air 0 give a
	/// total of 12; a repeat modifier of 0.5 and a movement modifier of 0.25 then give 0.5·8/12 +
	/// 0.25·4/12 ≈ 0.42.
	/// </summary>
	private float ComputeCrosshairModifier(IWeaponAccuracyStatsComponent stats, IWeaponAccuracyModifierComponent modifier, float airInaccuracy)
	{
		float num = stats.movementInAccuracyDegrees + stats.repeatFireInAccuracyTotalDegrees + airInaccuracy;
		if (num <= 0f)
		{
			return 0f;
		}
		float num2 = 0f;
		num2 += modifier.repeatFiringModifier * (stats.repeatFireInAccuracyTotalDegrees / num);
		num2 += modifier.movementAccuracyModifier * (stats.movementInAccuracyDegrees / num);
		return num2 + airInaccuracy / num;
	}

	private void SelectItem(ItemDescriptor item)
	{
		this.selectedItem = item;
		this.activeWeapons.Clear();
		if (this.weaponsByItem.ContainsKey(item))
		{
			foreach (KeyValuePair<int, WeaponAccuracyNode> entry in this.weaponsByItem[item])
			{
				this.activeWeapons.Add(entry.Value);
			}
		}
	}

	/// <summary>
	/// Same as the one-argument overload; machineId is not read, and this signature is the one
	/// registered with ItemEventHub.
	/// </summary>
	private void SelectItem(int machineId, ItemDescriptor item)
	{
		this.selectedItem = item;
		this.activeWeapons.Clear();
		if (this.weaponsByItem.ContainsKey(item))
		{
			foreach (KeyValuePair<int, WeaponAccuracyNode> entry in this.weaponsByItem[item])
			{
				this.activeWeapons.Add(entry.Value);
			}
		}
	}

	/// <summary>
	/// Airborne inaccuracy applies only when the machine has a grounded node that reports not
	/// grounded; a machine without one counts as grounded.
	/// </summary>
	private float GetAirborneInaccuracy(int machineId, IWeaponAccuracyStatsComponent stats)
	{
		MachineGroundedNode groundedNode;
		if (this.GetNodesDB().QueryNode<MachineGroundedNode>(machineId, out groundedNode) && !groundedNode.machineGroundedComponent.grounded)
		{
			return stats.baseAirInaccuracyDegrees;
		}
		return 0f;
	}

	/// <summary>
	/// isFiring, wasFiring and fireStartTime are engine fields shared by all active weapons, not
	/// kept per weapon.
	/// </summary>
	private void UpdateRepeatFireModifier(IWeaponAccuracyStatsComponent stats, IWeaponAccuracyModifierComponent modifier, IShootingComponent shooting)
	{
		this.isFiring = (this.machineInput.fire1 > 0f);
		// While firing, or within accuracyDecayTime of the last shot, the modifier climbs by
		// deltaTime / repeatFireInAccuracyDecayTime, e.g. 0.02 / 2 = 0.01 per frame, reaching 1
		// after 2 seconds. Otherwise it falls at the recovery rate, but only after
		// accuracyNonRecoverTime has passed since firing started.
		if (this.isFiring || Time.time - shooting.lastFireTime < stats.accuracyDecayTime)
		{
			if (modifier.repeatFiringModifier < 1f && stats.repeatFireInAccuracyDecayTime > 0f)
			{
				modifier.repeatFiringModifier = Mathf.Clamp01(modifier.repeatFiringModifier + Time.deltaTime / stats.repeatFireInAccuracyDecayTime);
			}
		}
		else if (Time.time - this.fireStartTime > stats.accuracyNonRecoverTime && modifier.repeatFiringModifier > 0f && stats.repeatFireInAccuracyRecoveryTime > 0f)
		{
			modifier.repeatFiringModifier = Mathf.Clamp01(modifier.repeatFiringModifier - Time.deltaTime / stats.repeatFireInAccuracyRecoveryTime);
		}
		// Each shot adds a fixed jump: a fireInstantAccuracyDecayDegrees of 2 over a total of 8
		// adds 0.25.
		if (shooting.justFired && stats.repeatFireInAccuracyTotalDegrees > 0f)
		{
			modifier.repeatFiringModifier = Mathf.Clamp01(modifier.repeatFiringModifier + stats.fireInstantAccuracyDecayDegrees / stats.repeatFireInAccuracyTotalDegrees);
		}
		if (this.isFiring)
		{
			if (!this.wasFiring)
			{
				this.fireStartTime = Time.time;
				this.wasFiring = true;
			}
		}
		else
		{
			this.wasFiring = false;
		}
	}

	private void UpdateMovementModifier(IWeaponAccuracyStatsComponent stats, IWeaponAccuracyModifierComponent modifier, Vector3 velocity, float sqrRotationVelocity, bool changingAimQuickly)
	{
		float num = velocity.sqrMagnitude;
		float num2 = 0f;
		bool flag = false;
		if (num > stats.movementMaxThresholdSpeed * stats.movementMaxThresholdSpeed)
		{
			if (stats.movementInAccuracyDecayTime > 0f)
			{
				num2 = Mathf.Max(num2, Time.deltaTime / stats.movementInAccuracyDecayTime);
				flag = true;
			}
			else
			{
				num2 = 0f;
				flag = false;
			}
		}
		else if (num > stats.movementMinThresholdSpeed * stats.movementMinThresholdSpeed && stats.movementInAccuracyDecayTime > 0f)
		{
			float magnitude = velocity.magnitude;
			// Between the thresholds the target grows linearly with speed: min 2, max 6 and speed
			// 4 give 0.5. The modifier rises only while it is below that target.
			float movementAccuracyModifier = (magnitude - stats.movementMinThresholdSpeed) / (stats.movementMaxThresholdSpeed - stats.movementMinThresholdSpeed);
			if (modifier.movementAccuracyModifier < movementAccuracyModifier)
			{
				num2 = Mathf.Max(num2, Time.deltaTime / stats.movementInAccuracyDecayTime);
				flag = true;
			}
			else
			{
				num2 = 0f;
				flag = false;
			}
		}
		// Quick aim changes, and rotation above the slow threshold, also raise the modifier; Max
		// keeps the fastest rate among the speed and rotation cases.
		if (changingAimQuickly)
		{
			if (stats.quickRotationInAccuracyDecayTime > 0f)
			{
				num2 = Mathf.Max(num2, Time.deltaTime / stats.quickRotationInAccuracyDecayTime);
				flag = true;
			}
		}
		else if (sqrRotationVelocity > stats.gunRotationThresholdSlow * stats.gunRotationThresholdSlow && stats.slowRotationInAccuracyDecayTime > 0f)
		{
			num2 = Mathf.Max(num2, Time.deltaTime / stats.slowRotationInAccuracyDecayTime);
			flag = true;
		}
		if (flag)
		{
			modifier.movementAccuracyModifier = Mathf.Clamp01(modifier.movementAccuracyModifier + num2);
			return;
		}
		// With no raising condition, the modifier recovers at 1 / movementInAccuracyRecoveryTime
		// per second, or snaps to 0 if that time is 0 or less.
		if (stats.movementInAccuracyRecoveryTime > 0f)
		{
			modifier.movementAccuracyModifier = Mathf.Clamp01(modifier.movementAccuracyModifier - Time.deltaTime / stats.movementInAccuracyRecoveryTime);
			return;
		}
		modifier.movementAccuracyModifier = 0f;
	}

	/// <summary>
	/// Velocity is the frame's displacement divided by deltaTime, averaged half-and-half with the
	/// previous value: moving 0.1 in 0.02 s gives 5, so a previous 3 becomes 4.
	/// </summary>
	private void UpdateWeaponMovement(IWeaponMovementComponent movement, Transform transform)
	{
		float num = 1f / Time.deltaTime;
		Vector3 vector = transform.position - movement.lastPosition;
		movement.lastPosition = transform.position;
		Vector3 vector2 = vector * num;
		movement.velocity = movement.velocity * 0.5f + vector2 * 0.5f;
		Vector3 eulerAngles = transform.rotation.eulerAngles;
		Vector3 vector3 = eulerAngles - movement.lastRotation;
		movement.lastRotation = eulerAngles;
		// Euler deltas are wrapped into -180..180 so that crossing 0 reads as a small turn: 359 to
		// 1 gives -358, corrected to +2.
		for (int i = 0; i < 3; i++)
		{
			if (Mathf.Abs(vector3[i]) > 180f)
			{
				vector3[i] -= 360f * Mathf.Sign(vector3[i]);
			}
		}
		Vector3 vector4 = vector3 * num;
		movement.rotationVelocity = movement.rotationVelocity * 0.5f + vector4 * 0.5f;
	}

	private IEngineNodeDB GetNodesDB()
	{
		return this.nodesDatabase;
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			this.nodesDatabase = value;
		}
	}

	private bool wasFiring;

	private float fireStartTime;

	private bool isFiring;

	private ItemDescriptor selectedItem;

	private IMachineInputComponent machineInput;

	private FasterList<WeaponAccuracyNode> activeWeapons = new FasterList<WeaponAccuracyNode>(16);

	/// <summary>
	/// Maps each ItemDescriptor to its owned weapon nodes by node ID; a group is removed once it is
	/// empty.
	/// </summary>
	private Dictionary<ItemDescriptor, Dictionary<int, WeaponAccuracyNode>> weaponsByItem = new Dictionary<ItemDescriptor, Dictionary<int, WeaponAccuracyNode>>(5);

	private ItemEventHub itemSelectionEvents;

	private IEngineNodeDB nodesDatabase;
}
