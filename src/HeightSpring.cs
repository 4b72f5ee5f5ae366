using System;
using UnityEngine;

internal sealed class HeightSpring
{
	private const float SETTLED_SPEED_FRACTION = 0.01f;
	private const float SETTLED_ACCELERATION_SQR = 0.031091202f;

	private readonly float stiffness;
	private float maxSpeed;
	private float maxAcceleration;
	private Vector3 target;
	private Action onReached = delegate
	{
	};

	public HeightSpring(float maxSpeed, float maxLeadSec, float forceFraction)
	{
		this.stiffness = (1f - Mathf.Pow(0.01f, forceFraction / maxLeadSec)) / forceFraction;
		SetSpeedLimit(maxSpeed);
	}

	public void SetSpeedLimit(float speed)
	{
		maxSpeed = speed;
		maxAcceleration = maxSpeed * stiffness;
	}

	public float GetStiffness()
	{
		return stiffness;
	}

	public void SetTargetPosition(Vector3 destination)
	{
		target = destination;
	}

	public void scm(Action listener)
	{
		onReached = (Action)Delegate.Combine(onReached, listener);
	}

	public void scn(Action listener)
	{
		onReached = (Action)Delegate.Remove(onReached, listener);
	}

	public Vector3 ComputeDesiredVelocity(Vector3 current)
	{
		return (target - current) * stiffness;
	}

	public Vector3 LimitVelocity(Vector3 desiredVelocity, Vector3 currentVelocity, float dt)
	{
		if (desiredVelocity.sqrMagnitude > maxSpeed * maxSpeed)
		{
			desiredVelocity = desiredVelocity.normalized * maxSpeed;
		}
		Vector3 acceleration = (desiredVelocity - currentVelocity) / dt;
		if (acceleration.sqrMagnitude > maxAcceleration * maxAcceleration)
		{
			acceleration = acceleration.normalized * maxAcceleration;
		}
		Vector3 result = currentVelocity + acceleration * dt;
		if (currentVelocity.sqrMagnitude < maxSpeed * SETTLED_SPEED_FRACTION * maxSpeed * SETTLED_SPEED_FRACTION && acceleration.sqrMagnitude < SETTLED_ACCELERATION_SQR)
		{
			onReached();
		}
		return result;
	}
}
