/*
 * Lifts a rigidbody, turns it upright and then lowers it, by setting its velocity and angular
 * velocity on each tick from a height spring and a rotation spring. BeginAlignment arms a one-shot
 * setup that runs on the next Tick; the setup picks a lift target above the body's bounding
 * sphere, turns gravity off and switches Tick to AlignTick. Alignment ends when both springs have
 * reported settling. After that the height target drops below the body, and a collision component
 * reports the elapsed time to finished listeners. The caller drives it with Tick and
 * AdvanceElapsed and must call Release.
 */
using System;
using UnityEngine;

internal sealed class RigidbodyAligner
{
	/// <summary>
	/// Starts idle and counted as finished. The collision component is added to the body's
	/// GameObject here and stays disabled in effect until FinishAlignment turns it on.
	/// </summary>
	public RigidbodyAligner( UnityEngine.Rigidbody rigidbody )
	{
        finished = true;
        if (RigidbodyAligner.emptyFinishedListener == null)
        {
            RigidbodyAligner.emptyFinishedListener = new System.Action<float>(NoOp);
        }
        // Starts from a shared no-op delegate, so invoking finishedListeners works even before any
        // listener is added.
        finishedListeners = RigidbodyAligner.emptyFinishedListener;
        tick = new System.Action<float>( this.IdleTick );
		body = rigidbody;
		ComputeBounds();
		collisionDetection = ((UnityEngine.Component)body).gameObject.AddComponent< Simulation.AlignmentRectifierCollisionDetection >();
	}

	/// <summary>
	/// Synchronized, so adding and removing listeners lock on this instance.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddFinishedListener( System.Action<float> listener )
	{
		finishedListeners += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveFinishedListener( System.Action<float> listener )
	{
		finishedListeners -= listener;
	}

	/// <summary>
	/// Only records the duration and speeds and arms the setup; the physics work starts on the next
	/// Tick. finished becomes false at once, before that tick runs.
	/// </summary>
	public void BeginAlignment( float alignDuration )
	{
        duration = alignDuration;
        ComputeSpeeds();
        // Example with radius 1 and duration 4 and no ceiling: the target is 1.05 above the
        // center, liftTimeout is 2, and the speed limit is 1.05 / 1.5 = 0.7.
        tick = new System.Action<float>((float deltaTime) => 
        {
            UnityEngine.Vector3 center = ((UnityEngine.Component)body).transform.TransformPoint(centerOffset);
            UnityEngine.Vector3 target = center + UnityEngine.Vector3.up * (radius * 1.05f);
            UnityEngine.RaycastHit hit;
            // A ceiling hit within ten radii lowers the target to the hit distance above the
            // center whenever that is lower than the default target.
            if (UnityEngine.Physics.SphereCast(center, radius, UnityEngine.Vector3.up, out hit, 10f * radius, LayerMasks.LayerIndex12))
            {
                UnityEngine.Vector3 hitPoint = center + UnityEngine.Vector3.up * hit.distance;
                if (hitPoint.y < target.y)
                {
                    target = hitPoint;
                }
            }
            liftTimeout = duration * 0.5f;
            UnityEngine.Vector3 vector = center - target;
            float num = vector.magnitude / (liftTimeout - 0.5f);
            if (heightSpring == null)
            {
                heightSpring = new HeightSpring(num, 0.25f, deltaTime);
            }
            heightSpring.SetSpeedLimit(num);
            targetHeight = target.y;
            heightSpring.SetTargetPosition(target);
            heightSpring.scm(new System.Action(this.OnHeightReached));
            // Uses the body's current up as the reference, so the rotation spring first holds the
            // present orientation; BeginUpright later retargets it.
            this.SetupRotationSpring(((UnityEngine.Component)body).transform.up, deltaTime, duration * 0.25f);
            elapsed = 0f;
            previousUseGravity = body.useGravity;
            body.useGravity = false;
            // Counts the two events still awaited, height reached and rotation settled;
            // FinishAlignment runs when the count reaches zero.
            pendingSteps = 2;
            this.AlignTick(deltaTime);
            tick = new System.Action<float>(this.AlignTick);
            return;
        });
        uprightStarted = false;
        aligning = true;
        finished = false;
	}

	/// <summary>
	/// AlignTick never advances elapsed itself, so the caller must call this each frame for
	/// liftTimeout and BeginUpright's timing to work.
	/// </summary>
	public void AdvanceElapsed( float deltaTime )
	{
        elapsed += deltaTime;
	}

	public void Tick( float deltaTime )
	{
        tick( deltaTime );
	}

	public UnityEngine.Vector3 GetCenterOffset()
	{
        return centerOffset;
	}

	public float GetRadius()
	{
        return radius;
	}

	public void ResetInput()
	{
        inputDirection = Vector3.zero;
	}

	public void MoveForward()
	{
        inputDirection += Vector3.forward;
	}

	public void MoveRight()
	{
        inputDirection += Vector3.right;
	}

	public void MoveBackward()
	{
        inputDirection -= Vector3.forward;
	}

	public void MoveLeft()
	{
        inputDirection -= Vector3.right;
	}

	/// <summary>
	/// Example: radius 1 and duration 4 give a forward limit of 0.5 and a turn limit of π/4 rad/s.
	/// </summary>
	private void ComputeSpeeds()
	{
        maxForwardSpeed = 2f * radius / duration;
        maxTurnSpeed = 3.1415926535897931f / duration;
	}

	/// <summary>
	/// Merges the bounds of child colliders, skipping those on the excluded layer. The first
	/// included collider seeds the box and later ones extend it. If every collider is excluded, the
	/// box stays at the origin with zero size and the radius is 0.
	/// </summary>
	private void ComputeBounds()
	{
        UnityEngine.Collider[] componentsInChildren = ((UnityEngine.Component)body).GetComponentsInChildren<UnityEngine.Collider>();
        if (componentsInChildren.Length > 0)
        {
            UnityEngine.Bounds bounds = new UnityEngine.Bounds(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero);
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                UnityEngine.Collider c = componentsInChildren[i];
                if (((UnityEngine.Component)c).gameObject.layer != LayerMasks.LayerIndex18)
                {
                    if (bounds.size.sqrMagnitude > 0f)
                    {
                        bounds.Encapsulate(c.bounds);
                    }
                    else
                    {
                        bounds = c.bounds;
                    }
                }
            }
            // The radius is half the box diagonal, so the sphere encloses the whole box; the
            // center is stored in local space so it follows the body as it moves.
            radius = (bounds.center - bounds.min).magnitude;
            centerOffset = ((UnityEngine.Component)body).transform.InverseTransformPoint(bounds.center);
        }
        else
        {
            centerOffset = UnityEngine.Vector3.zero;
            radius = 0f;
        }
	}

	private void IdleTick( float deltaTime )
	{
	}

	/// <summary>
	/// Moves forwardSpeed a fraction stiffness × deltaTime of the way toward input × max each tick.
	/// With a stiffness of 5 and deltaTime 0.02, it closes 10% of the gap. It needs heightSpring,
	/// which the first tick creates.
	/// </summary>
	private UnityEngine.Vector3 ComputeForwardVelocity( float deltaTime )
	{
        float num = inputDirection.z * maxForwardSpeed;
        float num2 = heightSpring.GetStiffness();
        forwardSpeed = forwardSpeed * (1f - num2 * deltaTime) + num * num2 * deltaTime;
        return ((UnityEngine.Component)body).transform.forward * forwardSpeed;
	}

	/// <summary>
	/// Same smoothing as ComputeForwardVelocity, applied to turning about the body's up axis.
	/// </summary>
	private UnityEngine.Vector3 ComputeTurnVelocity( float deltaTime )
	{
        float num = inputDirection.x * maxTurnSpeed;
        float num2 = heightSpring.GetStiffness();
        turnSpeed = turnSpeed * (1f - num2 * deltaTime) + num * num2 * deltaTime;
        return ((UnityEngine.Component)body).transform.up * turnSpeed;
	}

	/// <summary>
	/// Builds a target velocity and angular velocity and applies each one as a VelocityChange of
	/// target minus current, which leaves the body moving at exactly those values whatever its
	/// mass.
	/// </summary>
	private void AlignTick( float deltaTime )
	{
        UnityEngine.Vector3 force = UnityEngine.Vector3.zero;
        UnityEngine.Vector3 torque = UnityEngine.Vector3.zero;
        UnityEngine.Vector3 point = ((UnityEngine.Component)body).transform.TransformPoint(centerOffset);
        if (aligning)
        {
            // Upright rotation begins once the bounding sphere no longer overlaps the checked
            // layers, or once elapsed passes liftTimeout, whichever comes first. OnHeightReached
            // can also start it.
            if (!uprightStarted)
            {
                if (!UnityEngine.Physics.CheckSphere(point, radius, LayerMasks.LayerMask04))
                {
                    uprightStarted = true;
                    this.BeginUpright(UnityEngine.Vector3.up);
                }
                else if (elapsed > liftTimeout)
                {
                    uprightStarted = true;
                    this.BeginUpright(UnityEngine.Vector3.up);
                }
            }
            // Keeps the current x and z so the height spring acts only vertically.
            UnityEngine.Vector3 destination = new UnityEngine.Vector3(point.x, targetHeight, point.z);
            heightSpring.SetTargetPosition(destination);
            force = heightSpring.ComputeDesiredVelocity(point);
            torque = rotationSpring.ComputeCorrection(((UnityEngine.Component)body).transform.up, ((UnityEngine.Component)body).transform.forward);
        }
        else
        {
            // After alignment the target sits ten radii below the body, and only height and input
            // drive the motion.
            heightSpring.SetTargetPosition(point - UnityEngine.Vector3.up * (radius * 10f));
            force = heightSpring.ComputeDesiredVelocity(point);
        }
        // Only the vertical velocity is passed to the limiter; horizontal motion comes from the
        // forward input alone.
        UnityEngine.Vector3 velocity = body.velocity;
        velocity.x = 0f;
        velocity.z = 0f;
        force = heightSpring.LimitVelocity(force, velocity, deltaTime);
        UnityEngine.Vector3 vector = this.ComputeForwardVelocity(deltaTime);
        vector.y = 0f;
        force += vector;
        // Removes the spin about the body's up axis before the rotation spring step, because
        // ComputeTurnVelocity adds the yaw.
        UnityEngine.Vector3 angularVelocity = body.angularVelocity - ((UnityEngine.Component)body).transform.up * UnityEngine.Vector3.Dot(body.angularVelocity, ((UnityEngine.Component)body).transform.up);
        torque = rotationSpring.Step(torque, angularVelocity, deltaTime);
        torque += this.ComputeTurnVelocity(deltaTime);
        body.AddForce(force - body.velocity, UnityEngine.ForceMode.VelocityChange);
        body.AddTorque(torque - body.angularVelocity, UnityEngine.ForceMode.VelocityChange);
	}

	private void SetupRotationSpring( UnityEngine.Vector3 reference, float deltaTime, float time )
	{
        float num = UnityEngine.Vector3.Angle(((UnityEngine.Component)body).transform.up, reference);
        num = num * 3.1415926535897931f / 180f;
        // The limit is the angle divided by the time, but never less than about 0.785 rad/s, so a
        // zero angle, as in BeginAlignment, still gives a usable limit.
        float omegaMax = UnityEngine.Mathf.Max(num / time, 0.78539818525314331f);
        if (rotationSpring == null)
        {
            rotationSpring = new SpringDamper(omegaMax, 0.25f, deltaTime);
        }
        rotationSpring.SetMaxSpeed(omegaMax);
        rotationSpring.SetReference(reference);
	}

	/// <summary>
	/// Retargets the rotation spring to the reference and listens for it settling.
	/// </summary>
	private void BeginUpright( UnityEngine.Vector3 reference )
	{
        // Finishes by three quarters of the duration with a 0.5 s margin, and never takes less
        // than 0.25 s. Example: duration 4 and elapsed 1 give 1.5 s, so a 90° tilt turns at about
        // 1.05 rad/s.
        float time = duration * 0.75f - elapsed - 0.5f;
        time = UnityEngine.Mathf.Max(time, 0.25f);
        float num = UnityEngine.Vector3.Angle(((UnityEngine.Component)body).transform.up, reference);
        num = num * 3.1415926535897931f / 180f;
        float num2 = num / time;
        rotationSpring.SetReference(UnityEngine.Vector3.up);
        rotationSpring.SetMaxSpeed(num2);
        rotationSpring.SetReference(reference);
        rotationSpring.AddSettledListener(new System.Action(this.OnRotationReached));
	}

	/// <summary>
	/// Unsubscribes itself so it counts only once. If the height settles first, it starts the
	/// upright rotation, unless that has already begun.
	/// </summary>
	private void OnHeightReached()
	{
        heightSpring.scn(new System.Action(this.OnHeightReached));
        pendingSteps--;
        if (pendingSteps == 0)
        {
            this.FinishAlignment();
        }
        else if (!uprightStarted)
        {
            uprightStarted = true;
            this.BeginUpright(UnityEngine.Vector3.up);
        }
	}

	private void OnRotationReached()
	{
        // A new delegate removes the earlier one because delegates compare equal when they have
        // the same target and method.
        rotationSpring.RemoveSettledListener(new System.Action(this.OnRotationReached));
        pendingSteps--;
        if (pendingSteps == 0)
        {
            this.FinishAlignment();
        }
	}

	/// <summary>
	/// Clearing aligning switches AlignTick to pressing down. finished stays false until Release.
	/// </summary>
	private void FinishAlignment()
	{
        aligning = false;
        collisionDetection.enabled = true;
        collisionDetection.OnCollisionDetected += new System.Action(this.OnCollisionDetected);
	}

	public bool IsFinished()
	{
        return finished;
	}

	/// <summary>
	/// The owner has to call this to idle Tick, restore the gravity setting saved at setup, and
	/// mark the aligner finished; no path in this class calls it.
	/// </summary>
	public void Release()
	{
        collisionDetection.enabled = false;
        collisionDetection.OnCollisionDetected -= new System.Action(this.OnCollisionDetected);
        tick = new System.Action<float>(IdleTick);
        body.useGravity = previousUseGravity;
        finished = true;
	}

	private void OnCollisionDetected()
	{
        finishedListeners( elapsed );
	}

	private static void NoOp( float value )
	{
	}

	private UnityEngine.Vector3 inputDirection;

	private float forwardSpeed;

	private float turnSpeed;

	private float maxForwardSpeed;

	private float maxTurnSpeed;

	private UnityEngine.Vector3 centerOffset;

	private bool uprightStarted;

	private bool aligning;

	private UnityEngine.Rigidbody body;

	private float duration;

	private float targetHeight;

	private HeightSpring heightSpring;

	private SpringDamper rotationSpring;

	private float radius;

	private float elapsed;

	private bool previousUseGravity;

	private int pendingSteps;

	private float liftTimeout;

	private Simulation.AlignmentRectifierCollisionDetection collisionDetection;

	private bool finished;

	/// <summary>
	/// Holds the current tick step, which is IdleTick, the one-shot setup from BeginAlignment, or
	/// AlignTick.
	/// </summary>
	private System.Action<float> tick;

	private System.Action<float> finishedListeners;

	private static System.Action<float> emptyFinishedListener;
}
