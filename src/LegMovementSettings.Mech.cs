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

    public float sbe()
    {
        return standingHeight;
    }

    public float sbf()
    {
        return crouchHeight;
    }

    public float sbg()
    {
        return Mathf.Max(heightTolerance, Mathf.Epsilon);
    }

    public float sbh()
    {
        return jumpHeight;
    }

    public float sbi()
    {
        return climbHeight;
    }

    public float sbj()
    {
        return heightForce;
    }

    public float sbk()
    {
        return slopeForce;
    }

    public float sbl()
    {
        return walkForce;
    }

    public float sbm()
    {
        return maxDampingForce;
    }

    public float sbn()
    {
        return anchorForce;
    }

    public float sbo()
    {
        return overSpeedForce;
    }

    public float sbp()
    {
        return verticalDamping;
    }

    public float sbq()
    {
        return brakeDamping;
    }

    public float sbs()
    {
        return GetMaxLegVelocityNormal();
    }

    public float sbt()
    {
        return maxOverSpeed;
    }

    public float sbu()
    {
        return maxTurnSpeed;
    }

    public float sbv()
    {
        return turnStrength;
    }

    public float sbw()
    {
        return cameraMaxTurnSpeed;
    }

    public float sbx()
    {
        return cameraTurnStrength;
    }

    public float sbz()
    {
        return strideHeightDrop;
    }

    public float sca()
    {
        return airTurnScale;
    }

    public float scb()
    {
        return crouchSpeedScale;
    }

    public float scc()
    {
        return turnDamping;
    }

    public float scd()
    {
        return localTurnDampingScale;
    }

    public float sce()
    {
        return overshootTurnDampingScale;
    }
}
