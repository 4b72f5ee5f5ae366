using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calculates hover blade visual and is the child GameObject of the main <see cref="CubeHoverBlade"/> script.
/// </summary>
public sealed class CubeHoverBladeGFX : MonoBehaviour, IDisableOffScreen, IRemoteMultiplayer
{
    /// <summary>
    /// the maximum reasonable speed at which ships move. lerp below that value
    /// </summary>
    private const float MAX_GFX_SPEED = 0.1f;

    /// <summary>
    /// The Transform for the object that spins as the visual representation the hover blade is calculating physics
    /// </summary>
    public Transform spinBladeT;

    /// <summary>
    /// The minimum speed at which the hover blade spins
    /// </summary>
    public float minSpinSpeed;

    /// <summary>
    /// The multiplier to apply as the hover blade calculates physics
    /// </summary>
    public float spinSpeedMultiplier;

    /// <summary>
    /// The axis that the hover blade spins on
    /// </summary>
    public Vector3 spinAxis;

    /// <summary>
    /// The transform that acts as the scaling visual to mimic how the hover blade is adjusting its height
    /// </summary>
    public Transform orientationT;

    /// <summary>
    /// How far that the hover blade can move up and down based on the height adjustments (not formatted as a distance)
    /// </summary>
    public float bladeMoveAmount;

    /// <summary>
    /// The speed that the hover blade changes height
    /// </summary>
    public float bladeMoveSpeed;

    /// <summary>
    /// The transform for the particle effects the hover blade displays as it is rolling on the ground surface
    /// </summary>
    public Transform dustT;

    /// <summary>
    /// The derived calculations for how much dust effects should be show base on proximinity to the ground
    /// </summary>
    public ParticleSystem[] particleSystems;

    /// <summary>
    /// The cache of the CubeHoverBlade
    /// </summary>
    private CubeHoverBlade _cubeHoverBlade;

    private Vector3 _orientationOffset;
    private List<Vector3> _prevThrustPos = new List<Vector3>();
    private Vector3 _thrustPos;
    private Vector3 _currentLookAtOffset;
    /// <summary>
    /// Used for optimizing if the dropship is destroyed
    /// </summary>
    private bool _destroyed;
    /// <summary>
    /// returns whether legacy controls are in use
    /// </summary>
    private bool _legacyControls;

    public bool isRemotePlayer { private get; set; }

    private void Start()
    {
        _cubeHoverBlade = GetComponent<CubeHoverBlade>();
        _currentLookAtOffset = Vector3.down;
    }

    private void Update()
    {
        //Optimization for if the Dropship is destroyed
        if (_destroyed)
            return;

        _thrustPos = _cubeHoverBlade.thrustTransform.position;
        ProcessOrienatationOffset();
        SpinBlade();
        SetupDustEffects();
    }

	/// <summary>
	/// Move the blade up and down based on the initial orientation and direction the blade is working
	/// </summary>
    private void ProcessOrienatationOffset()
    {

        if (!isRemotePlayer)
        {
            if (_legacyControls)
            {
                Vector3 inputDir = _cubeHoverBlade.GetInput();
                Transform rbT = _cubeHoverBlade.GetRB_T();

                Vector3 horizontalTilt =
                    -inputDir.x * Vector3.Cross(_cubeHoverBlade.RB.worldCenterOfMass - _cubeHoverBlade.thrustTransform.position, rbT.up);

                Vector3 directionalTiltTarget = (-rbT.up) + (rbT.forward * -inputDir.z * 0.5f);
                directionalTiltTarget += horizontalTilt;
                _currentLookAtOffset = Vector3.Lerp(_currentLookAtOffset, directionalTiltTarget, MAX_GFX_SPEED);
                orientationT.LookAt(orientationT.position + _currentLookAtOffset);
            }
            else
            {
                Vector3 inputDir = _cubeHoverBlade.GetInput();
                Transform rbT = _cubeHoverBlade.GetRB_T();

                _cubeHoverBlade.GetRotationDirection();
                Vector3 directionalTiltTarget = -rbT.up + -inputDir.z * rbT.forward + -inputDir.x * rbT.right;
                directionalTiltTarget.Normalize();

                _currentLookAtOffset = Vector3.Lerp(_currentLookAtOffset, directionalTiltTarget, MAX_GFX_SPEED);
                orientationT.LookAt(orientationT.position + _currentLookAtOffset);
            }
        }
        else
        {
            ////Orientation offset
            _orientationOffset = Vector3.zero;
            if (_prevThrustPos.Count > 0)
            {
                for (int i = 0; i < _prevThrustPos.Count; i++)
                {
                    _orientationOffset += (_prevThrustPos[i] - _thrustPos);
                }
                _orientationOffset /= (float)_prevThrustPos.Count;
            }

            _prevThrustPos.Add(_thrustPos);
            if (_prevThrustPos.Count > 4)
            {
                _prevThrustPos.RemoveAt(0);
            }

            Vector3 newTarget = orientationT.position + Vector3.down + _orientationOffset;
            orientationT.LookAt(newTarget);
        }
    }

    /// <summary>
    /// Rotates the blade to reflect torque and acceleration more than anything
    /// </summary>
    private void SpinBlade()
    {
        if (_cubeHoverBlade.RB == null)
        {
            return;
        }

        //Have the object spin based on how fast the ship is going

        float angVelocity = 0f;

        angVelocity = _cubeHoverBlade.RB.velocity.sqrMagnitude + _cubeHoverBlade.RB.angularVelocity.sqrMagnitude + 100f;

        float spinAmount = (minSpinSpeed + angVelocity * spinSpeedMultiplier) * Time.deltaTime;
        Vector3 spinRotation = spinAxis * spinAmount;
        spinBladeT.Rotate(spinRotation);
    }

    /// <summary>
    /// Particle effects on ground impact
    /// </summary>
    private void SetupDustEffects()
    {
        //The raycast calculated in the main script
        RaycastHit hit;
        if (!isRemotePlayer)
        {
            hit = _cubeHoverBlade.GetHit();
        }
        else
        {
            Physics.Raycast(_thrustPos, Vector3.down, out hit, _cubeHoverBlade.maxHoverHeight * 2, _cubeHoverBlade.raycastLayer);
        }

        //Move the dust particle to the ground hit point and point it in the direction of the collision
        dustT.position = hit.point;
        dustT.LookAt(dustT.position - hit.normal);

        //Update the dust effects based on how close it is to the ground
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            Color col;
            float distance;
            if (particleSystem != null)
            {
                col = particleSystem.startColor;
                distance = Vector3.Distance(_thrustPos, hit.point);
                col.a = Mathf.Clamp01(1f - (1f / _cubeHoverBlade.maxHoverHeight * distance));
                particleSystem.startColor = col;
            }
        }
    }
}
