/*
 * Moves a 3D vector toward a target at a limited rate each step. When the target is longer than
 * the current vector, the target is capped at maxSpeed and approached by stiffness times dt.
 * Otherwise the rate of change is capped at maxAcceleration. Settled listeners fire on any step
 * where the vector is near zero and barely changing.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class SpringDamper
{
	private float stiffness;

	private float maxSpeed;

	private float maxAcceleration;

	private Vector3 referenceAxis;

	private Action onSettled = delegate
	{
	};

	public SpringDamper(float maxRot, float maxLeadSec, float forceFraction)
	{
		this.maxSpeed = maxRot;
		// Worked example: maxLeadSec 1 and forceFraction 0.5 give 0.01^0.5 = 0.1, then (1 - 0.1) /
		// 0.5 = 1.8, then 1.8 × π × 0.5 ≈ 2.83. With maxRot 2, maxAcceleration is about 5.65.
		this.stiffness = (1f - Mathf.Pow(0.01f, forceFraction / maxLeadSec)) / forceFraction * 3.1415927f * 0.5f;
		this.maxAcceleration = this.maxSpeed * this.stiffness;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSettledListener(Action action)
	{
		this.onSettled = (Action)Delegate.Combine(this.onSettled, action);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSettledListener(Action action)
	{
		this.onSettled = (Action)Delegate.Remove(this.onSettled, action);
	}

	public float GetMaxSpeed()
	{
		return this.maxSpeed;
	}

	public void SetMaxSpeed(float value)
	{
		// maxAcceleration is derived from maxSpeed, so it must be recomputed whenever maxSpeed
		// changes.
		this.maxSpeed = value;
		this.maxAcceleration = this.maxSpeed * this.stiffness;
	}

	public void SetReference(Vector3 lookUpAxis)
	{
		this.referenceAxis = lookUpAxis;
	}

	public Vector3 Step(Vector3 orientationTarget, Vector3 orientationCurrent, float dt)
	{
		if (orientationTarget.sqrMagnitude > orientationCurrent.sqrMagnitude)
		{
			if (orientationTarget.sqrMagnitude > this.maxSpeed * this.maxSpeed)
			{
				orientationTarget.Normalize();
				orientationTarget *= this.maxSpeed;
			}
			// This is stiffness × (target - current). With stiffness 2 and dt 0.1, the vector
			// covers 20% of the gap in this step.
			Vector3 correction = (orientationCurrent - orientationTarget) * -this.stiffness;
			orientationTarget = correction * dt + orientationCurrent;
		}
		else
		{
			Vector3 vector = (orientationTarget - orientationCurrent) / dt;
			if (vector.sqrMagnitude > this.maxAcceleration * this.maxAcceleration)
			{
				vector.Normalize();
				vector *= this.maxAcceleration;
				orientationTarget = orientationCurrent + vector * dt;
			}
		}
		// Settled means the current length is below 1% of maxSpeed and the squared rate of change
		// is under the fixed threshold. The listeners are invoked again on every step that meets
		// both tests.
		if (orientationCurrent.sqrMagnitude < this.maxSpeed * 0.01f * this.maxSpeed * 0.01f)
		{
			if ((orientationTarget - orientationCurrent).sqrMagnitude / (dt * dt) < 0.031091202f)
			{
				this.onSettled();
			}
		}
		return orientationTarget;
	}

	public Vector3 ComputeCorrection(Vector3 direction, Vector3 pitchAxisDefault)
	{
		Vector3 axis = Vector3.Cross(this.referenceAxis, direction);
		// The axis is normalized only when the direction points away from the reference. If the
		// cross product is then near zero, pitchAxisDefault is used instead. When the dot product
		// is 0 or more, the cross product is kept at its raw length.
		if (Vector3.Dot(this.referenceAxis, direction) < 0f)
		{
			if (axis.sqrMagnitude > 0.00030458646f)
			{
				axis.Normalize();
			}
			else
			{
				axis = pitchAxisDefault;
			}
		}
		Vector3 result = axis * -this.stiffness;
		return result;
	}
}
