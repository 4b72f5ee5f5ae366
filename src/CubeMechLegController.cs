/*
 * Drives a physics body standing on legs: each frame it reads movement and jump input, works out
 * per-leg height, walking, braking, anchoring and turning forces, and applies them to the one
 * shared Rigidbody. TickLegs handles input and leg sweeping, while UpdateLegs runs the physics
 * step. Both do nothing while disabled or with no legs, and the first UpdateLegs call with legs
 * only marks the controller started. Per-leg state lives in each leg's ProjectileState, whose
 * flags (isHit, isTriggered, isReady, isLocked, isDestroyed) decide which forces apply. The
 * alignment callbacks move legs between collider sets and keep input cleared until alignment ends.
 * Forces are split across legs through legForceScale, which is recomputed when legs are added or
 * removed or the rounded mass changes.
 */
using System;
using Svelto.ES.Legacy;
using UnityEngine;

internal sealed class CubeMechLegController : LegController, IAlignmentRectifierListener, IComponent
{
	/// <summary>
	/// Camera mode: local controls are used only when the tracker reports its camera control
	/// inactive. The tracker is dereferenced here, so it must be non-null.
	/// </summary>
	public CubeMechLegController(GameObject machineRoot, MachineRegistry registry, IMachineControl machineControl, int groundLayerMask, CameraAngleTracker cameraTracker) : base(machineRoot.GetComponentInChildren<Rigidbody>(), registry)
	{
		this.bodyTransform = this.body.transform;
		this.machineControl = machineControl;
		this.groundMask = groundLayerMask;
		this.cameraTracker = cameraTracker;
		this.useLocalControls = !cameraTracker.IsCameraControlActive();
	}

	/// <summary>
	/// Without a tracker, local controls are forced on and cameraTracker stays null, so none of the
	/// camera branches run.
	/// </summary>
	public CubeMechLegController(GameObject machineRoot, MachineRegistry registry, IMachineControl machineControl, int groundLayerMask) : base(machineRoot.GetComponentInChildren<Rigidbody>(), registry)
	{
		this.bodyTransform = this.body.transform;
		this.machineControl = machineControl;
		this.groundMask = groundLayerMask;
		this.useLocalControls = true;
	}

	/// <summary>
	/// While alignment runs, input is zeroed and each leg is switched to collider 2 only and marked
	/// lifted.
	/// </summary>
	void IAlignmentRectifierListener.AlignmentRectifierStarted()
	{
		this.isAligned = false;
		this.inputDirection = Vector3.zero;
		for (int i = 0; i < this.legs.Count; i++)
		{
			this.PrepareLegForAlignment(this.legs[i]);
		}
	}

	/// <summary>
	/// Only collider 0 is restored here; UpdateLegColliders then picks between colliders 0 and 1
	/// for each leg on every update.
	/// </summary>
	void IAlignmentRectifierListener.AlignmentRectifierEnded()
	{
		this.isAligned = true;
		for (int i = 0; i < this.legs.Count; i++)
		{
			Simulation.CubeMechLeg leg = this.legs[i];
			this.SetColliderEnabled(leg, 0, true);
			this.SetColliderEnabled(leg, 1, false);
			this.SetColliderEnabled(leg, 2, false);
		}
	}

	/// <summary>
	/// A new leg rescales the per-leg force and mass shares, starts with collider 2 off, and joins
	/// an alignment that is already running.
	/// </summary>
	public override void AddLeg(Simulation.CubeMechLeg leg)
	{
		base.AddLeg(leg);
		this.RecalculateLegMass();
		this.SetColliderEnabled(leg, 2, false);
		if (!this.isAligned)
		{
			this.PrepareLegForAlignment(leg);
		}
	}

	public override void RemoveLeg(Simulation.CubeMechLeg leg)
	{
		base.RemoveLeg(leg);
		this.RecalculateLegMass();
	}

	/// <summary>
	/// Input is read only while aligned, so during alignment inputDirection stays at the zero set
	/// by AlignmentRectifierStarted.
	/// </summary>
	public override void TickLegs(float deltaTime)
	{
		if (!this.isEnabled)
		{
			return;
		}
		if (this.legs.Count <= 0)
		{
			return;
		}
		if (this.isAligned)
		{
			this.ProcessInput();
		}
		this.SweepLegs(deltaTime);
	}

	/// <summary>
	/// The order matters. inverseDeltaTime must be set before GetDownwardVelocityCompensation reads
	/// it, so deltaTime must be nonzero. The mass and force shares are refreshed before any force
	/// is computed.
	/// </summary>
	public override void UpdateLegs(float deltaTime)
	{
		if (!this.isEnabled)
		{
			return;
		}
		if (this.legs.Count <= 0)
		{
			return;
		}
		if (!this.hasStarted)
		{
			this.hasStarted = true;
			return;
		}
		this.inverseDeltaTime = 1f / deltaTime;
		this.CheckMassChanged();
		this.UpdateJump(deltaTime);
		if (this.isAligned)
		{
			this.ApplyAirStabilization(deltaTime);
		}
		if (!this.useLocalControls)
		{
			// Uses the same threshold of 5 as the relative-yaw dead zone in GetTurnDirection and
			// GetCameraTurnDamping.
			this.isYawOutOfRange = this.cameraTracker.IsYawBeyond(5f);
		}
		for (int i = 0; i < this.legs.Count; i++)
		{
			this.UpdateLeg(this.legs[i], deltaTime);
		}
		this.UpdateLegColliders();
	}

	/// <summary>
	/// This only toggles isEnabled; it is separate from the isSuspended flag that the jump logic
	/// uses.
	/// </summary>
	internal override void SetSuspended(bool suspended)
	{
		this.isEnabled = !suspended;
	}

	/// <summary>
	/// Marks the body as mid-jump and lifts every leg, which restarts the step countdown.
	/// </summary>
	public override void OnReset()
	{
		this.isSuspended = true;
		this.ResetLegs();
	}

	/// <summary>
	/// A visible leg that is not charging uses collider 1; a hidden or charging leg uses collider 0
	/// instead.
	/// </summary>
	private void UpdateLegColliders()
	{
		for (int i = 0; i < this.legs.Count; i++)
		{
			Simulation.CubeMechLeg leg = this.legs[i];
			if (!leg.isHidden && !leg.legData.IsCharging())
			{
				this.SetColliderEnabled(leg, 1, true);
				this.SetColliderEnabled(leg, 0, false);
			}
			else
			{
				this.SetColliderEnabled(leg, 1, false);
				this.SetColliderEnabled(leg, 0, true);
			}
		}
	}

	/// <summary>
	/// Does nothing when the collider already has the wanted state. Otherwise the body's center of
	/// mass and inertia are saved and restored around the toggle, so switching colliders leaves
	/// them as they were.
	/// </summary>
	private void SetColliderEnabled(Simulation.CubeMechLeg leg, int colliderIndex, bool enabled)
	{
		if (leg.colliders[colliderIndex].enabled == enabled)
		{
			return;
		}
		Vector3 centerOfMass = this.body.centerOfMass;
		Vector3 inertiaTensor = this.body.inertiaTensor;
		Quaternion inertiaTensorRotation = this.body.inertiaTensorRotation;
		leg.colliders[colliderIndex].enabled = enabled;
		this.body.centerOfMass = centerOfMass;
		this.body.inertiaTensor = inertiaTensor;
		this.body.inertiaTensorRotation = inertiaTensorRotation;
	}

	/// <summary>
	/// Besides the collider switch, the leg stops charging and is marked lifted. Its minDistance
	/// goes to float.MaxValue, which lies above any target height.
	/// </summary>
	private void PrepareLegForAlignment(Simulation.CubeMechLeg leg)
	{
		ProjectileState legData = leg.legData;
		this.SetColliderEnabled(leg, 0, false);
		this.SetColliderEnabled(leg, 1, false);
		this.SetColliderEnabled(leg, 2, true);
		legData.SetCharging(false);
		legData.isHit = true;
		legData.minDistance = float.MaxValue;
	}

	private void ProcessInput()
	{
		this.ReadInput();
		this.UpdateJumpState();
	}

	/// <summary>
	/// Per-leg order: refresh cached values, set up legData the first time, choose the crouch or
	/// standing height, then search for ground and place the foot (only when aligned and the leg is
	/// not ready), and finally update velocity and apply forces.
	/// </summary>
	private void UpdateLeg(Simulation.CubeMechLeg leg, float deltaTime)
	{
		leg.UpdateCachedValues();
		if (!leg.legData.isActive)
		{
			this.InitializeLegData(leg);
		}
		this.UpdateTargetHeight(leg);
		if (this.isAligned)
		{
			this.FindGround(leg);
			if (!leg.legData.isReady)
			{
				this.ProbeFoot(leg, deltaTime);
				this.PlaceLeg(leg, deltaTime);
			}
		}
		this.UpdateLegVelocity(leg, deltaTime);
		this.ApplyLegForces(leg, deltaTime);
	}

	/// <summary>
	/// Starts the leg at the foot IK position with a zero origin, which the force methods read as
	/// the leg's velocity, and zero lifetime.
	/// </summary>
	private void InitializeLegData(Simulation.CubeMechLeg leg)
	{
		ProjectileState legData = leg.legData;
		legData.isActive = true;
		legData.origin = Vector3.zero;
		legData.lifetime = 0f;
		legData.position = (legData.startPosition = leg.footIKTransform.position);
	}

	/// <summary>
	/// A triggered leg aims for the climb height. Otherwise the standing or crouch height in
	/// maxDistance is lowered once, if any leg is stepping past its drop time and this leg's speed
	/// along right plus forward is above 0.1. For example, speed 2 of max 4 with a stride drop of
	/// 0.3 lowers the target by 0.15.
	/// </summary>
	private float GetTargetHeight(Simulation.CubeMechLeg leg)
	{
		ProjectileState legData = leg.legData;
		float targetHeight = legData.maxDistance;
		if (legData.isTriggered)
		{
			targetHeight = leg.movement.GetClimbHeight();
		}
		else
		{
			for (int i = 0; i < this.legs.Count; i++)
			{
				Simulation.CubeMechLeg otherLeg = this.legs[i];
				if (otherLeg.legGraphics.GetStepTime() > otherLeg.startOfDropTime && otherLeg.legGraphics.isStepping)
				{
					float horizontalSpeed = Vector3.Dot(legData.origin, leg.right + leg.forward);
					if (Mathf.Abs(horizontalSpeed) > 0.1f)
					{
						float speedRatio = Mathf.Abs(horizontalSpeed) / leg.movement.GetMaxLegSpeed();
						targetHeight -= leg.movement.GetStrideHeightDrop() * speedRatio;
						break;
					}
				}
			}
		}
		return targetHeight;
	}

	/// <summary>
	/// A ready leg gets no force. A leg that is not ready updates its anchor, then gets grounded
	/// forces, or only air turning when it is lifted or the body is mid-jump.
	/// </summary>
	private void ApplyLegForces(Simulation.CubeMechLeg leg, float deltaTime)
	{
		if (!leg.legData.isReady)
		{
			this.UpdateAnchor(leg);
			Vector3 forcePoint = this.GetLocalInput(leg);
			if (!leg.legData.isHit && !this.isSuspended)
			{
				this.ApplyGroundedForces(leg, forcePoint, deltaTime);
			}
			else
			{
				this.ApplyAirborneForces(leg, forcePoint, deltaTime);
			}
		}
	}

	/// <summary>
	/// Forces apply only while the leg is charging. Height, damping, speed limit and fall
	/// compensation always apply. Walking, braking, anchoring and slope forces apply only when the
	/// leg is neither triggered nor frozen. 85% of the force acts at the clamped support point, and
	/// the other 15% plus any extra lift acts at the leg's own force point.
	/// </summary>
	private void ApplyGroundedForces(Simulation.CubeMechLeg leg, Vector3 localInput, float deltaTime)
	{
		Vector3 force = Vector3.zero;
		ProjectileState legData = leg.legData;
		if (legData.IsCharging())
		{
			Vector3 position = this.GetSupportPoint(leg);
			float targetHeight = this.GetTargetHeight(leg);
			Vector3 heightDirection = this.GetHeightDirection(leg, targetHeight);
			force += this.GetHeightForce(leg, heightDirection);
			force += this.GetVerticalDamping(leg, targetHeight);
			Vector3 extraLift = this.GetExtraLiftForce(leg, heightDirection);
			force += this.GetSpeedLimitForce(leg);
			force += this.GetDownwardVelocityCompensation(leg);
			if (!legData.isTriggered && !legData.isFrozen)
			{
				force += this.GetMoveForce(leg, localInput);
				force += this.GetBrakeForce(leg, localInput);
				force += this.GetAnchorForce(leg);
				force += this.GetSlopeForce(leg, heightDirection, targetHeight);
			}
			Vector3 torque = this.GetTurnDamping(leg, localInput);
			torque += this.GetTurnTorque(leg, localInput, deltaTime);
			this.body.AddTorque(this.GetUprightTorque(leg), ForceMode.Impulse);
			this.body.AddRelativeTorque(torque, ForceMode.VelocityChange);
			this.body.AddForceAtPosition(force * 0.85f, position);
			this.body.AddForceAtPosition(force * 0.15f + extraLift, leg.forcePoint);
			this.body.AddTorque(Vector3.zero);
		}
	}

	/// <summary>
	/// In the air the body is leveled toward world up, and turn torque is scaled by the air turn
	/// factor before damping is added.
	/// </summary>
	private void ApplyAirborneForces(Simulation.CubeMechLeg leg, Vector3 localInput, float deltaTime)
	{
		Vector3 levelingTorque = this.GetLevelingTorque(Vector3.up);
		this.body.AddTorque(levelingTorque, ForceMode.Impulse);
		Vector3 torque = this.GetTurnTorque(leg, localInput, deltaTime);
		torque *= leg.movement.GetAirTurnScale();
		torque += this.GetTurnDamping(leg, localInput);
		this.body.AddRelativeTorque(torque, ForceMode.VelocityChange);
	}

	/// <summary>
	/// The target up is the leg's target plus world up. The pitch and roll angles toward it become
	/// torques about the body's forward and right axes.
	/// </summary>
	private Vector3 GetUprightTorque(Simulation.CubeMechLeg leg)
	{
		Vector3 forward = this.bodyTransform.forward;
		Vector3 right = this.bodyTransform.right;
		Vector3 left = -right;
		Vector3 targetUp = leg.legData.target + Vector3.up;
		Vector3 forwardCross = Vector3.Cross(forward, targetUp);
		float pitchAngle = this.GetSignedAngle(left, forwardCross, forward);
		Vector3 rightCross = Vector3.Cross(right, targetUp);
		float rollAngle = this.GetSignedAngle(forward, rightCross, right);
		Vector3 forwardTorque = this.GetAxisTorque(forward, pitchAngle);
		Vector3 rightTorque = this.GetAxisTorque(right, rollAngle);
		return forwardTorque + rightTorque;
	}

	private Vector3 GetLevelingTorque(Vector3 up)
	{
		Vector3 forward = this.bodyTransform.forward;
		Vector3 right = this.bodyTransform.right;
		Vector3 left = -right;
		Vector3 targetUp = Vector3.up.normalized;
		Vector3 forwardCross = Vector3.Cross(forward, targetUp);
		float pitchAngle = this.GetSignedAngle(left, forwardCross, forward);
		Vector3 rightCross = Vector3.Cross(right, targetUp);
		float rollAngle = this.GetSignedAngle(forward, rightCross, right);
		Vector3 forwardTorque = this.GetAxisTorque(forward, pitchAngle);
		Vector3 rightTorque = this.GetAxisTorque(right, rollAngle);
		return forwardTorque + rightTorque;
	}

	/// <summary>
	/// The torque is angle times axis, minus 0.15 times the current spin about that axis, then
	/// scaled by mass and the per-leg share. For example, angle 0.2, spin 1, mass 100 and two legs
	/// give (0.2 − 0.15)·100·0.5 = 2.5 along the axis.
	/// </summary>
	private Vector3 GetAxisTorque(Vector3 axis, float angle)
	{
		Vector3 torque = angle * axis;
		Vector3 spin = axis * Vector3.Dot(axis, this.body.angularVelocity);
		torque -= spin * 0.15f;
		torque *= this.body.mass;
		return torque * this.legForceScale;
	}

	/// <summary>
	/// Returns radians. Vector3.Angle gives unsigned degrees, the sign of the cross product along
	/// axis gives the direction, and 0.017453292 converts degrees to radians. A zero dot counts as
	/// positive, because Mathf.Sign(0) is 1.
	/// </summary>
	private float GetSignedAngle(Vector3 from, Vector3 to, Vector3 axis)
	{
		float angle = Vector3.Angle(from, to);
		float sign = Mathf.Sign(Vector3.Dot(axis, Vector3.Cross(from, to)));
		return angle * sign * 0.017453292f;
	}

	/// <summary>
	/// Moves from the leg's force point toward the center of mass by at most supportRadius; a
	/// center 3 units away with radius 1 gives a point 1 unit toward it. The point is then shifted
	/// along leg.up by its offset from the center of mass and cached in updatedForcePoint.
	/// </summary>
	private Vector3 GetSupportPoint(Simulation.CubeMechLeg leg)
	{
		Vector3 offset = Vector3.zero;
		Vector3 toCenter = this.body.worldCenterOfMass - leg.forcePoint;
		float supportRadius = leg.supportRadius;
		if (toCenter.sqrMagnitude > supportRadius * supportRadius)
		{
			offset = toCenter.normalized * supportRadius;
		}
		else
		{
			offset = toCenter;
		}
		Vector3 point = leg.forcePoint + offset;
		Vector3 toPoint = point - this.body.worldCenterOfMass;
		point += leg.up * Vector3.Dot(toPoint, leg.up);
		leg.updatedForcePoint = point;
		return point;
	}

	/// <summary>
	/// Maps the shared input into the frame of the leg's cube face by rotating about up and then
	/// reflecting. Reflecting across forward negates z, so on Front (1,0,1) becomes (1,0,−1). Other
	/// faces get the input unchanged.
	/// </summary>
	private Vector3 GetLocalInput(Simulation.CubeMechLeg leg)
	{
		Vector3 input = this.inputDirection;
		switch (leg.legData.GetCubeFace())
		{
		case CubeFace.Front:
			input = Vector3.Reflect(input, Vector3.forward);
			break;
		case CubeFace.Back:
			input = this.RotateAroundAxis(input, 180f, Vector3.up);
			input = Vector3.Reflect(input, Vector3.forward);
			break;
		case CubeFace.Left:
			input = this.RotateAroundAxis(input, -90f, Vector3.up);
			input = Vector3.Reflect(input, Vector3.right);
			break;
		case CubeFace.Right:
			input = this.RotateAroundAxis(input, 90f, Vector3.up);
			input = Vector3.Reflect(input, Vector3.right);
			break;
		}
		return input;
	}

	private Vector3 RotateAroundAxis(Vector3 vector, float angle, Vector3 axis)
	{
		Quaternion quaternion = Quaternion.AngleAxis(angle, axis);
		return quaternion * vector;
	}

	/// <summary>
	/// Each axis collapses to −1, 0 or 1 by sign, so analog magnitude is dropped. With local
	/// controls, holding reverse flips the sign of x.
	/// </summary>
	private void ReadInput()
	{
		if (this.machineControl != null)
		{
			this.inputDirection = Vector3.zero;
			if (this.machineControl.horizontalAxis > 0f)
			{
				this.inputDirection.x = 1f;
			}
			else if (this.machineControl.horizontalAxis < 0f)
			{
				this.inputDirection.x = -1f;
			}
			else
			{
				this.inputDirection.x = 0f;
			}
			if (this.machineControl.moveUpwards)
			{
				this.inputDirection.y = 1f;
			}
			else if (this.machineControl.moveDown)
			{
				this.inputDirection.y = -1f;
			}
			else
			{
				this.inputDirection.y = 0f;
			}
			if (this.machineControl.forwardAxis > 0f)
			{
				this.inputDirection.z = 1f;
			}
			else if (this.machineControl.forwardAxis < 0f)
			{
				this.inputDirection.z = -1f;
			}
			else
			{
				this.inputDirection.z = 0f;
			}
			if (this.useLocalControls && this.inputDirection.z < -0.5f)
			{
				this.inputDirection.x = -this.inputDirection.x;
			}
		}
	}

	/// <summary>
	/// Holding up for more than 0.1 s requests a full jump when CanJump allows it. Releasing after
	/// any hold requests a short jump and clears the hold time. While isSuspended is set, the call
	/// only clears it and ignores input.
	/// </summary>
	private void UpdateJumpState()
	{
		if (this.inputDirection.y > 0f && !this.isSuspended)
		{
			this.jumpHoldTime += Time.deltaTime;
			if (this.jumpHoldTime > 0.1f && this.CanJump())
			{
				this.jumpRequested = true;
			}
		}
		else if (this.inputDirection.y <= 0f && !this.isSuspended)
		{
			if (this.jumpHoldTime > 0f)
			{
				if (this.CanJump())
				{
					this.shortJumpRequested = true;
				}
				this.jumpHoldTime = 0f;
			}
		}
		else
		{
			this.isSuspended = false;
		}
	}

	/// <summary>
	/// Allowed only when no leg is lifted, triggered or ready; an empty leg list allows it.
	/// </summary>
	private bool CanJump()
	{
		for (int i = 0; i < this.legs.Count; i++)
		{
			ProjectileState legData = this.legs[i].legData;
			if (legData.isHit || legData.isTriggered || legData.isReady)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The crouch height applies only while down is held and the leg is charging. isDestroyed
	/// records that crouch state for GetSpeedLimitForce.
	/// </summary>
	private void UpdateTargetHeight(Simulation.CubeMechLeg leg)
	{
		ProjectileState legData = leg.legData;
		if (this.inputDirection.y < 0f && legData.IsCharging())
		{
			legData.maxDistance = leg.movement.GetCrouchHeight();
			legData.isDestroyed = true;
		}
		else
		{
			legData.maxDistance = leg.movement.GetStandingHeight();
			legData.isDestroyed = false;
		}
	}

	/// <summary>
	/// Locks the anchor (stored in legData.normal) at the leg's current position when there is no
	/// horizontal input and yaw is in range. Input axes are −1, 0 or 1, so any horizontal input, or
	/// yaw beyond range, releases it.
	/// </summary>
	private void UpdateAnchor(Simulation.CubeMechLeg leg)
	{
		ProjectileState legData = leg.legData;
		Vector3 horizontalInput = this.inputDirection;
		horizontalInput.y = 0f;
		if (!legData.isLocked)
		{
			if (horizontalInput.sqrMagnitude < 0.1f && !this.isYawOutOfRange)
			{
				legData.isLocked = true;
				legData.normal = legData.position;
			}
		}
		else if (horizontalInput.sqrMagnitude >= 0.1f || this.isYawOutOfRange)
		{
			legData.isLocked = false;
		}
	}

	/// <summary>
	/// When the leg is below crouch height minus half the tolerance and moving down, adds an upward
	/// force of downward speed·(1/deltaTime)·mass, scaled by the leg's share, which cancels that
	/// speed over one step.
	/// </summary>
	private Vector3 GetDownwardVelocityCompensation(Simulation.CubeMechLeg leg)
	{
		Vector3 result = Vector3.zero;
		ProjectileState legData = leg.legData;
		LegMovementSettings movement = leg.movement;
		float heightLimit = movement.GetCrouchHeight() - movement.GetHeightTolerance() * 0.5f;
		float downwardSpeed = Vector3.Dot(legData.origin, leg.down);
		if (legData.IsCharging() && legData.minDistance < heightLimit && downwardSpeed > 0f)
		{
			result = leg.up * downwardSpeed * this.inverseDeltaTime * this.body.mass;
			result *= this.legForceScale;
		}
		return result;
	}

	private Vector3 GetHeightForce(Simulation.CubeMechLeg leg, Vector3 heightDirection)
	{
		Vector3 force = leg.movement.GetHeightForceSetting() * heightDirection;
		return force;
	}

	/// <summary>
	/// Adds half the height force again only when the direction is exactly full up, that is, when
	/// the leg is more than the tolerance below its target.
	/// </summary>
	private Vector3 GetExtraLiftForce(Simulation.CubeMechLeg leg, Vector3 heightDirection)
	{
		Vector3 result = Vector3.zero;
		if (heightDirection == leg.up)
		{
			result = leg.movement.GetHeightForceSetting() * heightDirection * 0.5f;
		}
		return result;
	}

	/// <summary>
	/// Damps vertical speed, clamped to ±max damping, and weights it by how close the leg is to its
	/// target height: the weight is 1 at the target and 0 once the error reaches targetHeight. For
	/// example, target 2 and distance 1.5 give 0.75.
	/// </summary>
	private Vector3 GetVerticalDamping(Simulation.CubeMechLeg leg, float targetHeight)
	{
		Vector3 result = Vector3.zero;
		ProjectileState legData = leg.legData;
		LegMovementSettings movement = leg.movement;
		float upwardSpeed = Vector3.Dot(legData.origin, leg.up);
		float heightFactor = 1f - 1f / targetHeight * Mathf.Clamp(Mathf.Abs(legData.minDistance - targetHeight), 0f, targetHeight);
		float damping = Mathf.Clamp(movement.GetVerticalDampingSetting() * upwardSpeed, -movement.GetMaxDampingForce(), movement.GetMaxDampingForce());
		result = leg.down * damping * heightFactor;
		return result;
	}

	/// <summary>
	/// Applies only when the height error is above 0.2 and the speed along right plus forward is
	/// above 0.1. It is scaled by that speed over max leg speed and pushed along the height
	/// direction.
	/// </summary>
	private Vector3 GetSlopeForce(Simulation.CubeMechLeg leg, Vector3 heightDirection, float targetHeight)
	{
		Vector3 result = Vector3.zero;
		ProjectileState legData = leg.legData;
		LegMovementSettings movement = leg.movement;
		float horizontalSpeed = Vector3.Dot(legData.origin, leg.right + leg.forward);
		if (Mathf.Abs(targetHeight - legData.minDistance) > 0.2f && Mathf.Abs(horizontalSpeed) > 0.1f)
		{
			float speedRatio = Mathf.Abs(horizontalSpeed) / movement.GetMaxLegSpeed();
			result = movement.GetSlopeForceSetting() * speedRatio * heightDirection;
		}
		return result;
	}

	/// <summary>
	/// Returns full up below target minus tolerance, proportional up within the tolerance below,
	/// the mirror of both downward above the target, and zero exactly at it. For example, target 2,
	/// tolerance 0.5 and distance 1.8 give up·0.4.
	/// </summary>
	private Vector3 GetHeightDirection(Simulation.CubeMechLeg leg, float targetHeight)
	{
		ProjectileState legData = leg.legData;
		LegMovementSettings movement = leg.movement;
		if (legData.minDistance < targetHeight - movement.GetHeightTolerance())
		{
			return leg.up;
		}
		if (legData.minDistance < targetHeight)
		{
			return leg.up * (targetHeight - legData.minDistance) / movement.GetHeightTolerance();
		}
		if (legData.minDistance > targetHeight + movement.GetHeightTolerance())
		{
			return leg.down;
		}
		if (legData.minDistance > targetHeight)
		{
			return leg.down * (legData.minDistance - targetHeight) / movement.GetHeightTolerance();
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Picks the local or camera turn settings. If yaw speed about world up exceeds the max, the
	/// torque opposes the whole angular velocity; otherwise it follows the input or the camera. The
	/// result is scaled by deltaTime and the leg's share.
	/// </summary>
	private Vector3 GetTurnTorque(Simulation.CubeMechLeg leg, Vector3 localInput, float deltaTime)
	{
		LegMovementSettings movement = leg.movement;
		float maxTurnSpeed;
		float turnStrength;
		if (this.useLocalControls)
		{
			maxTurnSpeed = movement.GetMaxTurnSpeed();
			turnStrength = movement.GetTurnStrength();
		}
		else
		{
			maxTurnSpeed = movement.GetCameraMaxTurnSpeed();
			turnStrength = movement.GetCameraTurnStrength();
		}
		Vector3 turn;
		if (Mathf.Abs(Vector3.Dot(this.body.angularVelocity, Vector3.up)) > maxTurnSpeed)
		{
			turn = this.body.angularVelocity.normalized * (turnStrength * -1f);
		}
		else
		{
			turn = this.GetTurnDirection(localInput, turnStrength);
		}
		Vector3 result = turn * deltaTime;
		return result * this.legForceScale;
	}

	/// <summary>
	/// In local mode relativeYaw stays 0, so only x input beyond ±0.1 counts; in camera mode only
	/// relative yaw beyond ±5 counts. Positive input, or yaw below −5, gives torque about +up.
	/// </summary>
	private Vector3 GetTurnDirection(Vector3 localInput, float turnStrength)
	{
		Vector3 result = Vector3.zero;
		float relativeYaw = 0f;
		if (!this.useLocalControls)
		{
			relativeYaw = this.cameraTracker.GetRelativeYaw();
		}
		if (this.useLocalControls && localInput.x > 0.1f || relativeYaw < -5f)
		{
			result = this.bodyTransform.up * turnStrength;
		}
		else if (this.useLocalControls && localInput.x < -0.1f || relativeYaw > 5f)
		{
			result = -(this.bodyTransform.up * turnStrength);
		}
		return result;
	}

	/// <summary>
	/// Yaw speeds at or below 0.01 get no damping.
	/// </summary>
	private Vector3 GetTurnDamping(Simulation.CubeMechLeg leg, Vector3 localInput)
	{
		Vector3 angularVelocity = this.body.angularVelocity;
		float yawSpeed = Vector3.Dot(this.bodyTransform.up, angularVelocity);
		Vector3 result = Vector3.zero;
		if (Mathf.Abs(yawSpeed) > 0.01f)
		{
			if (this.useLocalControls)
			{
				result = this.GetLocalTurnDamping(leg.movement, localInput, yawSpeed);
			}
			else
			{
				result = this.GetCameraTurnDamping(leg.movement, localInput, yawSpeed);
			}
		}
		return result;
	}

	/// <summary>
	/// Damps yaw only while no turn input is held.
	/// </summary>
	private Vector3 GetLocalTurnDamping(LegMovementSettings movement, Vector3 localInput, float yawSpeed)
	{
		Vector3 result = Vector3.zero;
		if (Mathf.Abs(localInput.x) < 0.1f)
		{
			result = this.bodyTransform.up * -yawSpeed * movement.GetTurnDampingSetting() * movement.GetLocalTurnDampingScale();
		}
		return result;
	}

	/// <summary>
	/// Predicts yaw as relative yaw plus yaw speed plus the turn torque about up. Out of range,
	/// damping applies only when that prediction has crossed to the other side of zero, scaled by
	/// the overshoot setting times min(|prediction|/5, 1). In range, damping applies at full scale.
	/// </summary>
	private Vector3 GetCameraTurnDamping(LegMovementSettings movement, Vector3 localInput, float yawSpeed)
	{
		Vector3 result = Vector3.zero;
		float relativeYaw = this.cameraTracker.GetRelativeYaw();
		float predictedYaw = relativeYaw + yawSpeed;
		Vector3 turnTorque;
		if (Mathf.Abs(yawSpeed) > movement.GetCameraMaxTurnSpeed())
		{
			turnTorque = this.body.angularVelocity.normalized * (movement.GetCameraTurnStrength() * -1f);
		}
		else
		{
			turnTorque = this.GetTurnDirection(localInput, movement.GetCameraTurnStrength());
		}
		float turnAlongUp = Vector3.Dot(turnTorque, this.bodyTransform.up);
		predictedYaw += turnAlongUp;
		bool overshooting = false;
		float scale = 1f;
		if (this.isYawOutOfRange && ((predictedYaw > 0f && relativeYaw < 0f) || (predictedYaw < 0f && relativeYaw > 0f)))
		{
			float ratio = Mathf.Abs(predictedYaw) / 5f;
			ratio = Mathf.Clamp01(ratio);
			overshooting = true;
			scale = movement.GetOvershootTurnDampingScale() * ratio;
		}
		if (!this.isYawOutOfRange || overshooting)
		{
			result = this.bodyTransform.up * -yawSpeed * movement.GetTurnDampingSetting() * scale;
		}
		return result;
	}

	private Vector3 GetMoveForce(Simulation.CubeMechLeg leg, Vector3 localInput)
	{
		Vector3 result = Vector3.zero;
		if (this.useLocalControls)
		{
			result = this.GetLocalMoveForce(leg, localInput);
		}
		else if (!this.useLocalControls)
		{
			result = this.GetCameraMoveForce(leg, localInput);
		}
		return result;
	}

	/// <summary>
	/// Local walking uses only z input: it pushes along leg.back for positive z and along
	/// leg.forward for negative z.
	/// </summary>
	private Vector3 GetLocalMoveForce(Simulation.CubeMechLeg leg, Vector3 localInput)
	{
		Vector3 result = Vector3.zero;
		if (localInput.z > 0.1f)
		{
			result += this.GetDirectionalForce(leg, leg.back, leg.movement.GetWalkForce(), Mathf.Abs(localInput.z));
		}
		else if (localInput.z < -0.1f)
		{
			result += this.GetDirectionalForce(leg, leg.forward, leg.movement.GetWalkForce(), Mathf.Abs(localInput.z));
		}
		return result;
	}

	/// <summary>
	/// Camera mode pushes along the camera's target forward and right axes for both z and x input.
	/// </summary>
	private Vector3 GetCameraMoveForce(Simulation.CubeMechLeg leg, Vector3 localInput)
	{
		Vector3 result = Vector3.zero;
		Vector3 targetForward = this.cameraTracker.GetTargetForward();
		Vector3 targetRight = this.cameraTracker.GetTargetRight();
		if (localInput.z > 0.1f)
		{
			result += this.GetDirectionalForce(leg, targetForward, leg.movement.GetWalkForce(), Mathf.Abs(localInput.z));
		}
		else if (localInput.z < -0.1f)
		{
			result += this.GetDirectionalForce(leg, -targetForward, leg.movement.GetWalkForce(), Mathf.Abs(localInput.z));
		}
		if (localInput.x > 0.1f)
		{
			result += this.GetDirectionalForce(leg, targetRight, leg.movement.GetWalkForce(), Mathf.Abs(localInput.x));
		}
		else if (localInput.x < -0.1f)
		{
			result += this.GetDirectionalForce(leg, -targetRight, leg.movement.GetWalkForce(), Mathf.Abs(localInput.x));
		}
		return result;
	}

	/// <summary>
	/// Brakes each axis that has no input; sideways braking is skipped while yaw is out of range.
	/// </summary>
	private Vector3 GetBrakeForce(Simulation.CubeMechLeg leg, Vector3 localInput)
	{
		Vector3 result = Vector3.zero;
		if (localInput.z < 0.1f && localInput.z > -0.1f)
		{
			result += this.GetDampingForce(leg, leg.forward, leg.movement.GetBrakeDamping());
		}
		if (localInput.x < 0.1f && localInput.x > -0.1f && !this.isYawOutOfRange)
		{
			result += this.GetDampingForce(leg, leg.left, leg.movement.GetBrakeDamping());
		}
		return result;
	}

	/// <summary>
	/// The push shrinks linearly as speed along direction nears max leg speed and reverses above
	/// it, clamped to ±1. Speed 3 of max 4 gives 0.25·strength·input, and speed 10 of max 4 gives
	/// −1.
	/// </summary>
	private Vector3 GetDirectionalForce(Simulation.CubeMechLeg leg, Vector3 direction, float strength, float inputAmount)
	{
		float speed = Vector3.Dot(direction, leg.legData.origin);
		float speedFactor = Mathf.Clamp(1f - speed / leg.movement.GetMaxLegSpeed(), -1f, 1f);
		float magnitude = speedFactor * strength * inputAmount;
		return direction * magnitude;
	}

	/// <summary>
	/// Opposes velocity along direction with strength·speed, clamped to ±max damping.
	/// </summary>
	private Vector3 GetDampingForce(Simulation.CubeMechLeg leg, Vector3 direction, float strength)
	{
		LegMovementSettings movement = leg.movement;
		float speed = Vector3.Dot(leg.legData.origin, direction);
		float damping = Mathf.Clamp(strength * speed, -movement.GetMaxDampingForce(), movement.GetMaxDampingForce());
		return -direction * damping;
	}

	/// <summary>
	/// Pulls a locked leg back toward its anchor. The right and forward offsets are divided by
	/// validLegRadius, so an offset of one radius gives the full anchor force.
	/// </summary>
	private Vector3 GetAnchorForce(Simulation.CubeMechLeg leg)
	{
		ProjectileState legData = leg.legData;
		Vector3 force = Vector3.zero;
		if (legData.isLocked)
		{
			float inverseRadius = 1f / leg.validLegRadius;
			float rightOffset = Vector3.Dot(leg.right, legData.normal - leg.position);
			float rightRatio = rightOffset * inverseRadius;
			float forwardOffset = Vector3.Dot(leg.forward, legData.normal - leg.position);
			float forwardRatio = forwardOffset * inverseRadius;
			force = (leg.right * rightRatio + leg.forward * forwardRatio) * leg.movement.GetAnchorForceSetting();
		}
		return force;
	}

	/// <summary>
	/// When a charging leg's lifetime is above the speed limit (lowered while crouched), pushes
	/// against its velocity. The push ramps from 0 to full between the limit and max over-speed, or
	/// is full at once if max over-speed is not above the limit.
	/// </summary>
	private Vector3 GetSpeedLimitForce(Simulation.CubeMechLeg leg)
	{
		ProjectileState legData = leg.legData;
		LegMovementSettings movement = leg.movement;
		Vector3 result = Vector3.zero;
		float speedLimit = movement.GetMaxLegSpeed();
		if (legData.isDestroyed)
		{
			speedLimit *= movement.GetCrouchSpeedScale();
		}
		if (legData.IsCharging() && legData.lifetime > speedLimit)
		{
			float factor = 1f;
			if (movement.GetMaxOverSpeed() > speedLimit)
			{
				factor = Mathf.Clamp01((legData.lifetime - speedLimit) / (movement.GetMaxOverSpeed() - speedLimit));
			}
			result = -1f * legData.origin.normalized * movement.GetOverSpeedForce() * factor;
		}
		return result;
	}

	/// <summary>
	/// With no leg lifted and every leg charge-complete, a pending jump resets the legs, averages
	/// their jump heights, halves that for a short jump, and adds speed √(2·h·g); h = 2 and g =
	/// 9.81 give about 6.26. The push goes along world up when the body is within 70° of upright,
	/// otherwise along body up. When some leg is lifted and the body is not mid-jump, maxStep
	/// counts down, and once it runs out charging legs lose isHit.
	/// </summary>
	private void UpdateJump(float deltaTime)
	{
		bool anyLegLifted = false;
		bool allLegsReady = true;
		for (int i = 0; i < this.legs.Count; i++)
		{
			Simulation.CubeMechLeg leg = this.legs[i];
			anyLegLifted |= leg.legData.isHit;
			allLegsReady &= leg.legData.IsChargeComplete();
		}
		if (!anyLegLifted)
		{
			if ((this.jumpRequested || this.shortJumpRequested) && allLegsReady)
			{
				this.isSuspended = true;
				this.ResetLegs();
				float totalJumpHeight = 0f;
				for (int j = 0; j < this.legs.Count; j++)
				{
					totalJumpHeight += this.legs[j].movement.GetJumpHeight();
				}
				float jumpHeight = totalJumpHeight / (float)this.legs.Count;
				if (this.shortJumpRequested)
				{
					jumpHeight *= 0.5f;
				}
				float jumpSpeed = Mathf.Sqrt(2f * jumpHeight * Physics.gravity.magnitude);
				if (Vector3.Angle(Vector3.down, -this.bodyTransform.up) < 70f)
				{
					this.body.AddForce(Vector3.up * jumpSpeed, ForceMode.VelocityChange);
				}
				else
				{
					this.body.AddForce(this.bodyTransform.up * jumpSpeed, ForceMode.VelocityChange);
				}
				this.jumpRequested = false;
				this.shortJumpRequested = false;
			}
		}
		else if (!this.isSuspended)
		{
			this.maxStep -= deltaTime;
			if (this.maxStep <= 0f)
			{
				for (int k = 0; k < this.legs.Count; k++)
				{
					ProjectileState legData = this.legs[k].legData;
					if (legData.IsCharging())
					{
						legData.isHit = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Restarts the step countdown from stepThreshold and marks every leg lifted, with a graphics
	/// reset.
	/// </summary>
	private void ResetLegs()
	{
		this.maxStep = this.stepThreshold;
		for (int i = 0; i < this.legs.Count; i++)
		{
			Simulation.CubeMechLeg leg = this.legs[i];
			leg.legData.isHit = true;
			leg.legGraphics.resetRequested = true;
		}
	}

	/// <summary>
	/// While no leg is charging, and for up to the full plus fade durations after the last charging
	/// frame, applies pitch and roll torque from local Euler angles and angular velocity in
	/// degrees. Strength fades linearly during the fade window, and yaw (index 1) is left alone.
	/// Any charging leg refreshes lastGroundedTime.
	/// </summary>
	private void ApplyAirStabilization(float deltaTime)
	{
		bool anyLegGrounded = false;
		for (int i = 0; i < this.legs.Count; i++)
		{
			ProjectileState legData = this.legs[i].legData;
			if (legData.IsCharging())
			{
				anyLegGrounded = true;
				break;
			}
		}
		if (!anyLegGrounded && this.body != null)
		{
			float elapsed = Time.realtimeSinceStartup - this.lastGroundedTime;
			if (elapsed < this.uprightFullDuration + this.uprightFadeDuration)
			{
				Vector3 torque = Vector3.zero;
				Vector3 eulerAngles = this.bodyTransform.localRotation.eulerAngles;
				eulerAngles.y = 0f;
				// Euler angles come in 0..360, so values above 180 are shifted into −180..180.
				if (eulerAngles.x > 180f)
				{
					eulerAngles.x -= 360f;
				}
				if (eulerAngles.z > 180f)
				{
					eulerAngles.z -= 360f;
				}
				Vector3 localAngularVelocity = Quaternion.Inverse(this.bodyTransform.rotation) * (this.body.angularVelocity * 57.29578f);
				localAngularVelocity.y = 0f;
				Vector3 correction = -eulerAngles;
				Vector3 damping = Vector3.zero;
				float strength = this.uprightStrength;
				if (elapsed > this.uprightFullDuration)
				{
					strength *= 1f - Mathf.Clamp01((elapsed - this.uprightFullDuration) / this.uprightFadeDuration);
				}
				float dampingRatio = this.uprightDamping / strength;
				Vector3 dampedVelocity = localAngularVelocity;
				for (int j = 0; j < 3; j++)
				{
					if (j != 1)
					{
						damping[j] = dampingRatio;
						dampedVelocity[j] *= damping[j];
						if (Mathf.Abs(dampedVelocity[j]) > correction[j])
						{
							torque[j] = -strength * deltaTime * Mathf.Sign(localAngularVelocity[j]);
						}
						else
						{
							torque[j] = -strength * deltaTime * Mathf.Sign(Mathf.Abs(localAngularVelocity[j]) - strength);
						}
					}
				}
				// The torque is worked out in degrees and converted to radians here.
				this.body.AddRelativeTorque(torque * 0.017453292f, ForceMode.VelocityChange);
			}
		}
		else
		{
			this.lastGroundedTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Comparing rounded masses means small fractional changes don't trigger a recalculation.
	/// </summary>
	private void CheckMassChanged()
	{
		if (Mathf.RoundToInt(this.body.mass) != Mathf.RoundToInt(this.cachedMass))
		{
			this.RecalculateLegMass();
		}
	}

	/// <summary>
	/// Each leg gets an equal share of force (1/count) and of mass, stored in legData.speed; mass
	/// 120 with 3 legs gives a scale of 1/3 and 40 per leg.
	/// </summary>
	private void RecalculateLegMass()
	{
		if (this.body != null)
		{
			this.legForceScale = 1f / (float)this.legs.Count;
			this.cachedMass = this.body.mass;
			float massOfLeg = this.cachedMass / (float)this.legs.Count;
			for (int i = 0; i < this.legs.Count; i++)
			{
				ProjectileState legData = this.legs[i].legData;
				legData.speed = massOfLeg;
			}
		}
	}

	private IMachineControl machineControl;

	private Vector3 inputDirection;

	private float lastGroundedTime;

	private float cachedMass;

	private bool jumpRequested;

	private bool shortJumpRequested;

	/// <summary>
	/// Seconds the jump input has been held.
	/// </summary>
	private float jumpHoldTime;

	private Transform bodyTransform;

	/// <summary>
	/// Each leg's share, 1 / leg count, applied to turning, leveling and fall-compensation forces.
	/// </summary>
	private float legForceScale;

	private bool hasStarted;

	private bool useLocalControls;

	private CameraAngleTracker cameraTracker;

	/// <summary>
	/// Set on each update from the camera tracker; stays false with local controls.
	/// </summary>
	private bool isYawOutOfRange;

	private float uprightDamping = 60f;

	private float uprightStrength = 90f;

	/// <summary>
	/// Both upright durations are in seconds of real time since startup.
	/// </summary>
	private float uprightFullDuration = 1f;

	private float uprightFadeDuration = 1f;

	private float inverseDeltaTime = 1f;

	private bool isEnabled = true;

	private bool isAligned = true;
}
