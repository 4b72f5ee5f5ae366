/*
 * Mutable state for one projectile-like object: mostly public fields, plus private charge and
 * cube-face state that change only through their setters. The constructor captures the start
 * position from the given transform and how long a charge must last.
 */
using UnityEngine;

internal sealed class ProjectileState
{
	public Vector3 position = Vector3.zero;

	public float maxDistance = 3f;

	public Vector3 origin = Vector3.zero;

	public bool isActive;

	public float speed;

	public Vector3 startPosition = Vector3.zero;

	public Vector3 velocity = Vector3.zero;

	public float radius;

	public float lifetime;

	public Vector3 normal = Vector3.zero;

	public bool isHit;

	public Vector3 target = Vector3.zero;

	public bool isLocked;

	public Vector3 direction = Vector3.zero;

	public float minDistance = float.MaxValue;

	public bool canBounce;

	public bool isVisible;

	public bool isTriggered;

	public bool isFrozen;

	public bool isDestroyed;

	public bool isReady;

	private CubeFace _cubeFace;

	private bool _isCharging;

	public bool isEnabled;

	private float _chargeStartTime;

	private float _blockDetectionTime;

	private bool _isOnFaceAxis;

	public ProjectileState(Transform tesTransform, float blockDetectionTime)
	{
		startPosition = tesTransform.position;
		_blockDetectionTime = blockDetectionTime;
	}

	public bool IsOnFaceAxis()
	{
		return _isOnFaceAxis;
	}

	private void SetOnFaceAxis(bool value)
	{
		_isOnFaceAxis = value;
	}

	public CubeFace GetCubeFace()
	{
		return _cubeFace;
	}

	public void SetCubeFace(CubeFace cubeFace)
	{
		_cubeFace = cubeFace;
		// Front and Back count as on the face axis; every other face sets it false.
		SetOnFaceAxis(_cubeFace == CubeFace.Front || _cubeFace == CubeFace.Back);
	}

	public bool IsCharging()
	{
		return _isCharging;
	}

	public void SetCharging(bool charging)
	{
		// The start time is taken only on the change from not charging to charging, so repeated
		// true calls don't restart the timer.
		if (charging && !_isCharging)
		{
			_chargeStartTime = Time.time;
		}
		_isCharging = charging;
	}

	public bool IsEnabled()
	{
		return isEnabled;
	}

	public void SetEnabled(bool enabled)
	{
		isEnabled = enabled;
	}

	public bool IsChargeComplete()
	{
		// Example: detection time 0.5 and a charge started at 10.0 give true once Time.time passes
		// 10.5; it is always false while not charging.
		return _isCharging && Time.time - _chargeStartTime > _blockDetectionTime;
	}
}
