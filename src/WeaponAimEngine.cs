/*
 * Turns each tracked weapon's aim point into rotations of its horizontal and vertical pivots every
 * tick. Add links the weapon to the WeaponRaycast on its root object and records the pivots'
 * starting local rotations. Tick skips destroyed, inactive or hidden weapons and takes the aim
 * point from the raycast or from auto-aim. A mount-specific method turns that point into clamped
 * target angles, and ApplyRotation moves the current angles toward them by at most aimSpeed
 * degrees per second. All angles in the aiming component are radians.
 */
using Bolt;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;


internal sealed class WeaponAimEngine : INodeEngine<INode>, IEngine, INodesEngine, ITickable, ITickableBase
{
    public WeaponAimEngine()
	{
        this.weaponAimNodes = new FasterList<Simulation.WeaponAimNode>(100);
	}

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[]
        {
            typeof(Simulation.WeaponAimNode)
        };
    }

    public void Add(INode node)
	{
        Simulation.WeaponAimNode weaponAimNode = node as Simulation.WeaponAimNode;
        this.weaponAimNodes.Add(weaponAimNode);
        Simulation.IWeaponRaycastComponent weaponRaycastComponent = weaponAimNode.weaponRaycastComponent;
        // The range is set here and again every tick, so later changes to maxRange take effect.
        WeaponRaycast weaponRaycast = this.GetWeaponRaycast(weaponAimNode.transformComponent.T);
        weaponRaycast.SetMaxRange(weaponAimNode.weaponRangeComponent.maxRange);
        weaponRaycastComponent.weaponRaycast = weaponRaycast;
        Simulation.IAimingVariablesComponent weaponAimingComponent = weaponAimNode.weaponAimingComponent;
        Simulation.IWeaponRotatationTransformsComponent weaponRotationTransformsComponent = weaponAimNode.weaponRotationTransformsComponent;
        weaponAimingComponent.initialHorizRot = weaponRotationTransformsComponent.horizontalTransform.localRotation;
        // A weapon may lack a vertical pivot, in which case initialVertRot is left as it is.
        if (weaponRotationTransformsComponent.verticalTransform != null)
        {
            weaponAimingComponent.initialVertRot = weaponRotationTransformsComponent.verticalTransform.localRotation;
        }
	}

	public void Remove(INode node)
	{
		Simulation.WeaponAimNode weaponAimNode = node as Simulation.WeaponAimNode;
		this.weaponAimNodes.UnorderredRemove(weaponAimNode);
	}

	public void Tick(float delta)
	{
		for (int i = 0; i < this.weaponAimNodes.Count; i++)
		{
			Simulation.WeaponAimNode weaponAimNode = this.weaponAimNodes[i];
			// Skipped weapons keep their last pose, because their transforms are not touched this
			// tick.
			if (!weaponAimNode.healthStatusComponent.isDestroyed && weaponAimNode.weaponActiveComponent.active && !weaponAimNode.visibilityComponent.isHidden)
			{
				Vector3 vector = Vector3.zero;
				// Manual aim keeps the point the weapon turns toward apart from the reported
				// target point. Auto-aim uses one point for both.
				if (!weaponAimNode.weaponAimingComponent.autoAimEnabled)
				{
					WeaponRaycast weaponRaycast = weaponAimNode.weaponRaycastComponent.weaponRaycast;
					weaponRaycast.SetMaxRange(weaponAimNode.weaponRangeComponent.maxRange);
					vector = weaponRaycast.aimPoint;
					weaponAimNode.weaponAimingComponent.targetPoint = weaponRaycast.targetPoint;
				}
				else
				{
					vector = weaponAimNode.weaponAimingComponent.autoAimPoint;
					weaponAimNode.weaponAimingComponent.targetPoint = vector;
				}
				this.AimWeapon(weaponAimNode, vector);
			}
		}
	}

	private WeaponRaycast GetWeaponRaycast(Transform transform)
	{
		GameObject gameObject = GameObjectResolver.FindRootGameObject(transform);
		return gameObject.GetComponent<WeaponRaycast>();
	}

	private void AimWeapon(Simulation.WeaponAimNode node, Vector3 aimPoint)
	{
		Simulation.IWeaponRotatationTransformsComponent weaponRotationTransformsComponent = node.weaponRotationTransformsComponent;
		Simulation.IMoveLimitsComponent moveLimitsComponent = node.moveLimitsComponent;
		Simulation.IAimingVariablesComponent weaponAimingComponent = node.weaponAimingComponent;
		Transform t = node.transformComponent.T;
		float aimSpeed = node.aimSpeedComponent.aimSpeed;
		// Both flags are only ever set true further on, so they are cleared first to describe this
		// tick alone.
		weaponAimingComponent.largeAimOffset = false;
		weaponAimingComponent.changingAimQuickly = false;
		bool flag = false;
		bool flag2 = false;
		Simulation.MountMode mountMode = node.weaponMountingModeComponent.mountingMode;
		// Any other mount mode keeps the targets from earlier ticks and leaves both blocked flags
		// false, but ApplyRotation still runs.
		switch (mountMode)
		{
		case Simulation.MountMode.MountVertical:
			this.AimVerticalMount(aimPoint, aimSpeed, t, weaponRotationTransformsComponent, moveLimitsComponent, weaponAimingComponent, out flag, out flag2);
			break;
		case Simulation.MountMode.MountHorizontal:
			this.AimHorizontalMount(aimPoint, aimSpeed, t, weaponRotationTransformsComponent, moveLimitsComponent, weaponAimingComponent, out flag, out flag2);
			break;
		}
		this.ApplyRotation(aimSpeed, weaponRotationTransformsComponent, moveLimitsComponent, weaponAimingComponent, aimPoint, flag, flag2);
	}

	/// <summary>
	/// The direction from the vertical pivot to the aim point is expressed in the root's frame. Yaw
	/// is measured in the XZ plane from forward; pitch is the angle to that plane. Example: local
	/// direction (1,0,1) gives yaw +π/4.
	/// </summary>
	private void AimVerticalMount(Vector3 aimPoint, float aimSpeed, Transform root, Simulation.IWeaponRotatationTransformsComponent rotations, Simulation.IMoveLimitsComponent limits, Simulation.IAimingVariablesComponent aiming, out bool horizontalBlocked, out bool verticalBlocked)
	{
		Vector3 offset = aimPoint - rotations.verticalTransform.position;
		Quaternion quaternion = Quaternion.Inverse(root.rotation);
		Vector3 vector = quaternion * offset;
		// The largest turn allowed this frame, in radians, since aimSpeed is in degrees per
		// second.
		float num = aimSpeed * Time.deltaTime * 0.0174532924f;
		horizontalBlocked = false;
		verticalBlocked = false;
		if (rotations.horizontalTransform != null)
		{
			Vector3 vector2 = vector;
			vector2.y = 0f;
			vector2.Normalize();
			float num2 = Vector3.Dot(vector2, Vector3.right);
			// System.Math.Sign returns 0 for an exact zero, so a target straight behind also gets
			// yaw 0.
			num2 = (float)System.Math.Sign(num2);
			float num3 = Vector3.Dot(vector2, Vector3.forward);
			num3 = Mathf.Clamp(num3, -1f, 1f);
			float num4 = Mathf.Acos(num3) * num2;
			float num5 = limits.minHorizAngle * 0.0174532924f;
			float num6 = limits.maxHorizAngle * 0.0174532924f;
			float num7 = Mathf.Abs(num4 - aiming.currHorizAngle);
			aiming.largeAimOffset |= (num7 > num);
			// A target outside [min, max) counts as blocked and is clamped, so the weapon turns as
			// far as its limits allow.
			horizontalBlocked |= (num4 < num5 || num4 >= num6);
			num4 = Mathf.Clamp(num4, num5, num6);
			aiming.targetHorizAngle = num4;
		}
		if (rotations.verticalTransform != null)
		{
			Vector3 vector3 = vector;
			Vector3 vector4 = vector3;
			vector4.y = 0f;
			vector4.Normalize();
			vector3.Normalize();
			float num8 = Vector3.Dot(Vector3.up, vector3);
			num8 = Mathf.Sign(num8);
			float num9 = Vector3.Dot(vector3, vector4);
			num9 = Mathf.Clamp(num9, -1f, 1f);
			float num10 = Mathf.Acos(num9) * num8;
			float num11 = limits.minVerticalAngle * 0.0174532924f;
			float num12 = limits.maxVerticalAngle * 0.0174532924f;
			// The stored vertical angle is the negated pitch, so the fresh pitch is negated before
			// comparing. Limits are checked on the upward-positive pitch before it is negated.
			float num13 = Mathf.Abs(-num10 - aiming.currVertAngle);
			aiming.largeAimOffset |= (num13 > num);
			verticalBlocked |= (num10 < num11 || num10 >= num12);
			num10 = Mathf.Clamp(num10, num11, num12);
			num10 *= -1f;
			aiming.targetVertAngle = num10;
		}
	}

	/// <summary>
	/// Same outputs for a pivot laid on its side. Yaw is taken in the local XY plane and pitch in
	/// the YZ plane, both measured from up with Vector3.Angle in degrees. Limits are compared in
	/// degrees, and the clamped results are converted to radians.
	/// </summary>
	private void AimHorizontalMount(Vector3 aimPoint, float aimSpeed, Transform root, Simulation.IWeaponRotatationTransformsComponent rotations, Simulation.IMoveLimitsComponent limits, Simulation.IAimingVariablesComponent aiming, out bool horizontalBlocked, out bool verticalBlocked)
	{
		Vector3 offset = aimPoint - rotations.verticalTransform.position;
		Quaternion quaternion = Quaternion.Inverse(root.rotation);
		Vector3 vector = quaternion * offset;
		horizontalBlocked = false;
		verticalBlocked = false;
		float num = aimSpeed * Time.deltaTime * 0.0174532924f;
		if (rotations.horizontalTransform != null)
		{
			Vector3 direction = vector;
			direction.z = 0f;
			direction.Normalize();
			float num2 = Vector3.Angle(direction, Vector3.up);
			float num3 = Vector3.Dot(direction, Vector3.right);
			num3 = Mathf.Sign(num3) * -1f;
			float num4 = Mathf.Abs(num2 * 0.0174532924f - aiming.currHorizAngle);
			aiming.largeAimOffset |= (num4 > num);
			float num5 = num2 * num3;
			horizontalBlocked |= (num5 < limits.minHorizAngle || num5 >= limits.maxHorizAngle);
			num2 = Mathf.Clamp(num5, limits.minHorizAngle, limits.maxHorizAngle);
			num2 *= 0.0174532924f;
			aiming.targetHorizAngle = num2;
		}
		if (rotations.verticalTransform != null)
		{
			Vector3 direction2 = vector;
			direction2.x = 0f;
			direction2.Normalize();
			float num6 = Vector3.Angle(direction2, Vector3.up);
			float num7 = Vector3.Dot(direction2, Vector3.forward);
			num7 = Mathf.Sign(num7) * -1f;
			float num8 = Mathf.Abs(num6 * 0.0174532924f - aiming.currVertAngle);
			aiming.largeAimOffset |= (num8 > num);
			float num9 = num6 * num7;
			verticalBlocked |= (num9 < limits.minVerticalAngle || num9 >= limits.maxVerticalAngle);
			num6 = Mathf.Clamp(num9, limits.minVerticalAngle, limits.maxVerticalAngle);
			num6 *= 0.0174532924f;
			aiming.targetVertAngle = num6;
		}
	}

	/// <summary>
	/// For an axis whose limits span more than 359°, the target shifted by a full turn is also
	/// tried, and the shorter delta wins. Example: target 3.0 and current −3.0 give a direct delta
	/// of 6.0 but a shifted one of about −0.28, so the weapon turns the short way.
	/// </summary>
	private void ApplyRotation(float aimSpeed, Simulation.IWeaponRotatationTransformsComponent rotations, Simulation.IMoveLimitsComponent limits, Simulation.IAimingVariablesComponent aiming, Vector3 aimPoint, bool horizontalBlocked, bool verticalBlocked)
	{
		float num = aimSpeed * Time.deltaTime * 0.0174532924f;
		float num2 = 6.28318548f * Mathf.Sign(aiming.targetHorizAngle);
		float num3 = 6.28318548f * Mathf.Sign(aiming.targetVertAngle);
		bool flag = limits.maxHorizAngle - limits.minHorizAngle > 359f;
		bool flag2 = limits.maxVerticalAngle - limits.minVerticalAngle > 359f;
		float num4 = aiming.targetHorizAngle - aiming.currHorizAngle;
		if (flag)
		{
			num2 = aiming.targetHorizAngle - num2 - aiming.currHorizAngle;
			if (Mathf.Abs(num2) < Mathf.Abs(num4))
			{
				num4 = num2;
			}
		}
		// A delta larger than one frame's step is cut to that step, keeping its sign, and the turn
		// is flagged as quick.
		if (num4 < -num || num4 > num)
		{
			num4 = num * Mathf.Sign(num4);
			aiming.changingAimQuickly = true;
		}
		float num5 = aiming.targetVertAngle - aiming.currVertAngle;
		if (flag2)
		{
			num3 = aiming.targetVertAngle - num3 - aiming.currVertAngle;
			if (Mathf.Abs(num3) < Mathf.Abs(num5))
			{
				num5 = num3;
			}
		}
		if (num5 < -num || num5 > num)
		{
			num5 = num * Mathf.Sign(num5);
			aiming.changingAimQuickly = true;
		}
		// Squared angular speed of this frame's step, in degrees² per second².
		aiming.sqrRotationVelocity = (num4 * num4 + num5 * num5) / (Time.deltaTime * Time.deltaTime) * 57.29578f * 57.29578f;
		aiming.currHorizAngle += num4;
		aiming.currVertAngle += num5;
		// One full turn is taken off when a current angle leaves [−π, π].
		if (Mathf.Abs(aiming.currHorizAngle) > 3.14159274f)
		{
			aiming.currHorizAngle -= 6.28318548f * Mathf.Sign(aiming.currHorizAngle);
		}
		if (Mathf.Abs(aiming.currVertAngle) > 3.14159274f)
		{
			aiming.currVertAngle -= 6.28318548f * Mathf.Sign(aiming.currVertAngle);
		}
		// Resetting to the initial rotation before Rotate makes the pose depend only on the
		// current angles, so turns never pile up across frames.
		if (rotations.horizontalTransform != null)
		{
			rotations.horizontalTransform.localRotation = aiming.initialHorizRot;
		}
		if (rotations.verticalTransform != null)
		{
			rotations.verticalTransform.localRotation = aiming.initialVertRot;
		}
		float num6 = Vector3.Distance(Camera.main.transform.position, aimPoint);
		if (rotations.horizontalTransform != null)
		{
			rotations.horizontalTransform.Rotate(rotations.horizontalTransform.up, aiming.currHorizAngle * 57.29578f, Space.World);
		}
		if (rotations.verticalTransform != null)
		{
			// Adds 9/d degrees, where d is the main camera's distance to the aim point: 0.1° at d
			// = 90.
			rotations.verticalTransform.Rotate(rotations.verticalTransform.right, aiming.currVertAngle * 57.29578f + 9f / num6, Space.World);
		}
		// An axis counts as blocked only if it moved at most 0.001 rad this frame and its target
		// lay outside the limits.
		bool flag3 = Mathf.Abs(num4) > 0.001f;
		bool flag4 = Mathf.Abs(num5) > 0.001f;
		bool flag5 = (!flag3 && horizontalBlocked) || (!flag4 && verticalBlocked);
		aiming.isBlocked = flag5;
	}

	private FasterList<Simulation.WeaponAimNode> weaponAimNodes;
}
