/*
 * Exposes a laser projectile's trail renderer and its trail timing state through
 * ILaserProjectileTrailEffects. The reset flag and the disable countdown are plain storage for
 * whatever code holds the interface. Start looks up the TrailRenderer under trailRendererObject
 * and saves its initial time, which is read back as defaultTrailTime. Until Start runs,
 * trailRenderer is null and defaultTrailTime is 0.
 */
using UnityEngine;
using Simulation;

public sealed class LaserProjectileTrailMonoBehaviour : MonoBehaviour, ILaserProjectileTrailEffects 
{
	public GameObject trailRendererObject;

    private TrailRenderer _trailRenderer;
    private float _defaultTrailTime;
    private bool _trailResetNeeded;
    private float _disableCountdown;

    bool ILaserProjectileTrailEffects.trailResetNeeded
    {
        get
        {
            return _trailResetNeeded;
        }
        set
        {
            _trailResetNeeded = value;
        }
    }

    float ILaserProjectileTrailEffects.defaultTrailTime
    {
        get
        {
            return _defaultTrailTime;
        }
    }

    GameObject ILaserProjectileTrailEffects.trailRendererObject
    {
        get
        {
            return trailRendererObject;
        }
    }

    TrailRenderer ILaserProjectileTrailEffects.trailRenderer
    {
        get
        {
            return _trailRenderer;
        }
    }
    
    float ILaserProjectileTrailEffects.disableCountdown
    {
        get
        {
            return _disableCountdown;            
        }
        set
        {
            _disableCountdown = value;
        }
    }

    void Start()
    {
		_trailRenderer = trailRendererObject.GetComponentInChildren<TrailRenderer>();

		// Read once here; later changes to the renderer's time do not update this value.
		_defaultTrailTime = _trailRenderer.time;
		_trailResetNeeded = false;
	}
}
