/*
 * Each physics tick, while camera control is on and a camera is set, samples the camera's axes and
 * derives angles relative to the player's rigidbody. These are the yaw change since the previous
 * tick, a forward and right direction on the player's tilted ground plane, the signed angle from
 * that forward to the player's forward, the camera pitch and a height difference. SetControlType
 * must switch control on first; a later cube-changed event for a player target then fetches the
 * rigidbody and the main camera. The getters only return values cached by the last tick.
 */
using System;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

sealed class CameraAngleTracker : IDependencyInjectable, IWaitForFrameworkDestruction, IPhysicallyTickable
{
    Transform _camera;
    Transform _targetTransform;

    /// <summary>
    /// Gates both the tick and the cube-changed handler; it starts false, so nothing is computed
    /// until SetControlType enables it.
    /// </summary>
    bool _canControlCamera = false;
    float _angleBetweenCAmAndBody;
    float _angleOnZAxis;
    float _diffOnZAxis;
    float _diffBetweenHeights;

    Vector3 _forward = Vector3.zero;
    /// <summary>
    /// Starts at zero, so on the first tick the yaw delta is measured against a zero vector.
    /// </summary>
    Vector3 _lastframeOnGroundForwardEuler = Vector3.zero;
    Vector3 _right;
    Vector3 _up;
    Vector3 _targetOnGroundForwardEuler;
    Vector3 _targetRight;

    [Inject] public CubeEventsRegistry EventDispatcher { private get; set; }
    [Inject] public TargetRigidbodyRegistry EntityRegistry { private get; set; }
    [Inject] public ITargetRegistry TargetValidator { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        EventDispatcher.Subscribe(new Action<CubeChangedData>(OnCubeChanged));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventDispatcher.Unsubscribe(new Action<CubeChangedData>(OnCubeChanged));
    }

    void IPhysicallyTickable.PhysicsTick(float dt)
    {
        if (_canControlCamera == true && _camera != null)
        {
            _forward = _camera.forward;
            _right = _camera.right;
            _up = _camera.up;

            CalculateAngleToBodyOnGround();
            Calculate();
            CalculateAngleBetween();

            // Stored only after the calculations, so the next tick compares against this tick's
            // camera forward.
            _lastframeOnGroundForwardEuler = _camera.forward;
        }
    }

    public Vector3 GetTargetForward()
    {
        return _targetOnGroundForwardEuler;
    }

    public Vector3 GetTargetRight()
    {
        return _targetRight;
    }

    public float GetRelativeYaw()
    {
        return _angleOnZAxis;
    }

    public float GetCameraPitch()
    {
        return _diffOnZAxis;
    }

    public float GetHeightDifference()
    {
        return _diffBetweenHeights;
    }

    public float GetYawDelta()
    {
        return _angleBetweenCAmAndBody;
    }

    public bool IsCameraControlActive()
    {
        return _canControlCamera;
    }

    public Vector3 GetCameraForward()
    {
        return _forward;
    }

    public Vector3 GetCameraRight()
    {
        return _right;
    }

    public Vector3 GetCameraUp()
    {
        return _up;
    }

    void OnCubeChanged(CubeChangedData data)
    {
        int playerId = data.sender.playerId;
        // Reacts only when control is already on, so a change that arrives before
        // SetControlType(CameraControl) is ignored; a missing rigidbody switches control off.
        if (TargetValidator.IsTargetOfType(TargetType.Player, data.targetId) && _canControlCamera)
        {
            Rigidbody rigidbody = EntityRegistry.GetRigidbody(TargetType.Player, playerId);
            if (rigidbody == null)
            {
                _canControlCamera = false;
                return;
            }

            _targetTransform = rigidbody.transform;
            // Camera.main is read here instead of every tick; if no main camera exists this line
            // throws.
            _camera = Camera.main.transform;
            _canControlCamera = true;
        }
    }

    public void SetControlType(ControlType type)
    {
        _canControlCamera = type == ControlType.CameraControl;
    }

    public bool IsYawBeyond(float maxAngleYAxis)
    {
        // _angleBetweenCAmAndBody is never negative because Vector3.Angle returns 0 to 180, while
        // the relative yaw is signed and so compared by magnitude. For example, with a 30 degree
        // limit, a yaw of -35 counts as beyond.
        return _angleBetweenCAmAndBody >= maxAngleYAxis || Mathf.Abs(_angleOnZAxis) > maxAngleYAxis;
    }
    
    void CalculateAngleToBodyOnGround()
    {
        Vector3 camOnGroundForwardEuler = (_camera.forward);
        // Zeroing y flattens both forwards onto the horizontal plane, so only turning counts; a
        // camera that turns 10 degrees between ticks gives 10 regardless of pitch.
        camOnGroundForwardEuler.y = 0;

        Vector3 lastframeOnGroundForwardEuler = (_lastframeOnGroundForwardEuler);
        lastframeOnGroundForwardEuler.y = 0;

        _angleBetweenCAmAndBody = Vector3.Angle(camOnGroundForwardEuler, lastframeOnGroundForwardEuler);
    }

    void CalculateAngleBetween()
    {
        Vector3 targetEuler = (_targetTransform.forward);
        _angleOnZAxis = Vector3.Angle(_targetOnGroundForwardEuler, targetEuler);

        // The cross product's direction relative to the player's up tells which side the player's
        // forward lies on, turning the unsigned 0 to 180 angle into a signed one.
        float sign = Mathf.Sign(Vector3.Dot(_targetTransform.up, Vector3.Cross(_targetOnGroundForwardEuler, targetEuler)));
        _angleOnZAxis *= sign;

        // eulerAngles.x lies in 0 to 360; values above 180 are shifted so looking slightly up
        // gives a small negative number, e.g. 350 becomes -10.
        _diffOnZAxis = _camera.rotation.eulerAngles.x;

        if (_diffOnZAxis > 180)
            _diffOnZAxis -= 360;

        CalculateSpherical();
    }

    /// <summary>
    /// calculates how far the camera is up/looking downwards in relation to the player
    /// </summary>
    void CalculateSpherical()
    {
        // Both forwards are unit vectors, so the difference of their y components ranges from -2
        // to 2.
        _diffBetweenHeights = _camera.forward.y - _targetTransform.forward.y;
    }

    void Calculate()
    {
        Quaternion rot;
        var cameraOnGroundForwardEuler = (_camera.forward);
        var targetUp = (_targetTransform.up);

        // Projecting onto the horizontal plane yields a zero vector if the camera looks straight
        // down or up; Unity then normalises it to zero, so the target forward and right become
        // zero too.
        cameraOnGroundForwardEuler = Vector3.ProjectOnPlane(cameraOnGroundForwardEuler, Vector3.up);
        rot = Quaternion.identity;
        rot.eulerAngles = new Vector3(0, 90, 0);
        // Rotating the horizontal forward 90 degrees about world up gives a horizontal axis
        // perpendicular to it, used as the tilt axis.
        Vector3 turnAxis = rot * cameraOnGroundForwardEuler;

        float angle;

        angle = Vector3.Angle(targetUp, Vector3.up);
        float sgn = Vector3.Dot(Vector3.Cross(targetUp, Vector3.up).normalized, turnAxis.normalized);
        // The angle between the player's up and world up is signed by which way it leans relative
        // to turnAxis. The camera's horizontal forward is then tilted by that amount so it follows
        // the player's slope.
        angle *= -Mathf.Sign(sgn);

        rot = Quaternion.AngleAxis(angle, turnAxis);
        _targetOnGroundForwardEuler = rot * cameraOnGroundForwardEuler;
        // A final projection onto the player's up plane and normalisation make the result an exact
        // unit vector lying on the player's ground plane.
        _targetOnGroundForwardEuler = Vector3.ProjectOnPlane(_targetOnGroundForwardEuler, targetUp);
        _targetOnGroundForwardEuler.Normalize();

        // The right direction is the target forward turned 90 degrees about the player's up, so it
        // stays on the same tilted plane.
        rot = Quaternion.AngleAxis(90, targetUp);
        _targetRight = rot * _targetOnGroundForwardEuler;


        Debug.DrawLine(_targetTransform.position, _targetTransform.position + _targetOnGroundForwardEuler * 200f, Color.white);
    }
}
