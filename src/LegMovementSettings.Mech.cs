using UnityEngine;

public sealed partial class LegMovementSettings
{
    public float standingHeight = 1.5f;
    public float crouchHeight = 0.8f;
    public float heightTolerance = 0.25f;
    public float climbHeight = 1.2f;
    public float heightForce = 60f;
    public float slopeForce = 20f;
    public float walkForce = 30f;
    public float maxDampingForce = 40f;
    public float anchorForce = 10f;
    public float overSpeedForce = 30f;
    public float verticalDamping = 8f;
    public float brakeDamping = 6f;
    public float maxOverSpeed = 12f;
    public float maxTurnSpeed = 2f;
    public float turnStrength = 3f;
    public float cameraMaxTurnSpeed = 2.5f;
    public float cameraTurnStrength = 4f;
    public float strideHeightDrop = 0.2f;
    public float airTurnScale = 0.3f;
    public float crouchSpeedScale = 0.5f;
    public float turnDamping = 0.5f;
    public float localTurnDampingScale = 1f;
    public float overshootTurnDampingScale = 2f;

    public float GetStandingHeight()
    {
        return standingHeight;
    }

    public float GetCrouchHeight()
    {
        return crouchHeight;
    }

    public float GetHeightTolerance()
    {
        return Mathf.Max(heightTolerance, Mathf.Epsilon);
    }

    public float GetJumpHeight()
    {
        return jumpHeight;
    }

    public float GetClimbHeight()
    {
        return climbHeight;
    }

    public float GetHeightForceSetting()
    {
        return heightForce;
    }

    public float GetSlopeForceSetting()
    {
        return slopeForce;
    }

    public float GetWalkForce()
    {
        return walkForce;
    }

    public float GetMaxDampingForce()
    {
        return maxDampingForce;
    }

    public float GetAnchorForceSetting()
    {
        return anchorForce;
    }

    public float GetOverSpeedForce()
    {
        return overSpeedForce;
    }

    public float GetVerticalDampingSetting()
    {
        return verticalDamping;
    }

    public float GetBrakeDamping()
    {
        return brakeDamping;
    }

    public float GetMaxLegSpeed()
    {
        return GetMaxLegVelocityNormal();
    }

    public float GetMaxOverSpeed()
    {
        return maxOverSpeed;
    }

    public float GetMaxTurnSpeed()
    {
        return maxTurnSpeed;
    }

    public float GetTurnStrength()
    {
        return turnStrength;
    }

    public float GetCameraMaxTurnSpeed()
    {
        return cameraMaxTurnSpeed;
    }

    public float GetCameraTurnStrength()
    {
        return cameraTurnStrength;
    }

    public float GetStrideHeightDrop()
    {
        return strideHeightDrop;
    }

    public float GetAirTurnScale()
    {
        return airTurnScale;
    }

    public float GetCrouchSpeedScale()
    {
        return crouchSpeedScale;
    }

    public float GetTurnDampingSetting()
    {
        return turnDamping;
    }

    public float GetLocalTurnDampingScale()
    {
        return localTurnDampingScale;
    }

    public float GetOvershootTurnDampingScale()
    {
        return overshootTurnDampingScale;
    }
}
