/*
 * Base for leg solvers that keeps the list of legs and registers each one with the owning
 * balancer. Per leg, UpdateLegVelocity records a finite-difference velocity that FindGround then
 * uses. FindGround raycasts for ground, first along a motion-tilted down ray and then along a
 * fallback ray. On a hit it may move the leg's target point; otherwise it deactivates the leg.
 * Derived classes supply the per-tick simulation and target updates.
 */
using System.Collections.Generic;
using Simulation;
using UnityEngine;

internal abstract class LegSolver
{
    protected LegBalancer owner;
    protected List<CubeLeg> legs = new List<CubeLeg>();
    /// <summary>
    /// Written by every FindGround call, so it holds the result of the most recently processed leg;
    /// float.MaxValue means no ground was found.
    /// </summary>
    protected float groundDistance = float.MaxValue;
    protected int groundLayerMask = LayerMasks.LayerMask04;
    protected bool isPaused;

    public abstract void SimulateLegs(float dt);
    public abstract void UpdateLegTargets(float dt);

    public virtual void AddLeg(CubeLeg cubeLeg)
    {
        cubeLeg.legData.firstStepDone = false;
        legs.Add(cubeLeg);
        owner.SubscribeCubeLeg(cubeLeg);
    }

    public virtual void RemoveLeg(CubeLeg cubeLeg)
    {
        legs.Remove(cubeLeg);
        owner.UnSubscribeCubeLeg(cubeLeg);
    }

    public virtual void Tick()
    { }

    protected void UpdateLegVelocity(CubeLeg leg, float dt)
    {
        // Velocity is the position change divided by dt, so dt must be non-zero; the current
        // position becomes the reference for the next call.
        leg.legData.lastLegPointDelta = (leg.position - leg.legData.lastLegPoint) / dt;
        leg.legData.lastLegVelocity = leg.legData.lastLegPointDelta.magnitude;
        leg.legData.lastLegPoint = leg.position;

        Debug.DrawRay(leg.forcePoint, leg.legData.lastLegPointDelta, Color.yellow);
    }

    protected void FindGround(CubeLeg leg, float dt)
    {
        if (isPaused == false)
        {
            // cast initial ray
            float legJoint = Mathf.Clamp01(leg.legData.lastLegVelocity / leg.movement.GetMaxLegVelocityNormal());

            // legJoint scales motion effects from 0 to 1, e.g. a leg velocity of 3 with a maximum
            // of 6 gives 0.5.
            Vector3 legBase = (leg.position + leg.forward * leg.footOffsetToLegBase);
            Vector3 legDir = leg.down;
            // An unplanted leg leans its ray toward its movement by up to validLegRadius, so it
            // searches where the foot is heading.
            if (leg.legData.isPlanted == false)
                legDir += leg.legData.lastLegPointDelta.normalized * leg.validLegRadius * legJoint;

            float tempDist;
            Quaternion tempRot;
            Vector3 axisToRotate;
            RaycastHit hit;

            bool isHit = RayWithPred(leg, legBase, legDir, leg.maxLegLength, out hit, dt);
            if (isHit == true)
            {
                leg.legData.SetLegActive(true);
                // On the first ray, distance is measured from the leg base where the ray started.
                groundDistance = Vector3.Distance(legBase, hit.point);
            }
            else
            {
                // we missed
                legBase = (leg.position + leg.forward * leg.footOffsetToLegBase * 0.25f);
                // Only the part of the motion sideways to the leg's forward is kept, and the down
                // direction is rotated about an axis perpendicular to it. The tilt is up to 45
                // degrees, so a legJoint of 0.5 tilts the ray by 22.5.
                tempDist = Vector3.Dot(leg.forward, leg.legData.lastLegPointDelta);
                axisToRotate = leg.legData.lastLegPointDelta - leg.forward * tempDist;
                tempRot = Quaternion.AngleAxis(45 * legJoint, Vector3.Cross(axisToRotate.normalized, leg.down));
                legDir = tempRot * leg.down;

                isHit = RayWithPred(leg, legBase, legDir, leg.maxLegLength, out hit, dt);

                if (isHit == true)
                {
                    leg.legData.SetLegActive(true);
                    groundDistance = Vector3.Distance(leg.position, hit.point);
                }
                else
                {
                    // totaly failed, disable this leg
                    leg.legData.SetLegActive(false);
                    // Both rays missed, so the leg is inactive and no ground distance is reported.
                    groundDistance = float.MaxValue;
                }
            }
        }
        else
        {
            // While paused, every leg is treated as off the ground.
            leg.legData.SetLegActive(false);
            groundDistance = float.MaxValue;
        }
    }

    private bool RayWithPred(CubeLeg leg, Vector3 translatedLegBase, Vector3 translatedLegDir, float len, out RaycastHit _hit, float dt)
    {
        Debug.DrawRay(translatedLegBase, translatedLegDir * len, Color.green);
        if (Physics.Raycast(translatedLegBase, translatedLegDir, out _hit, len, groundLayerMask) == true
            && HitNice(_hit, translatedLegDir) == true)
        {
            // if the pointgrabbing algorithm says so OR the cube is not near me, update the ik
            if ((leg.legGraphics.legChanged == true && leg.legGraphics._polling == false)
                || LegTooShort(leg, _hit.point, leg.validLegRadius, dt) == false)
            {
                // The stored target is pushed one step ahead along the leg's velocity, so the foot
                // aims where the hit will be next frame.
                leg.legData.rayCastResult = _hit.point + leg.legData.lastLegPointDelta * dt;

                // lastValidResult only changes while the leg is planted, keeping the last planted
                // target during a swing.
                if (leg.legData.isPlanted == true)
                    leg.legData.lastValidResult = leg.legData.rayCastResult;
            }
            return true;
        }
        return false;
    }

    private bool LegTooShort(CubeLeg leg, Vector3 hit, float legRadius, float dt)
    {
        // Measures the distance from the leg's rest point to the previous target, offset by one
        // step of motion. The result is true while that offset lies within legRadius, so a new hit
        // replaces the target only once the foot has drifted outside that radius or the graphics
        // request it.
        return ((leg.position + leg.forward * leg.footOffsetToLegBase + leg.down * leg.legData.legDistFromCenter) - leg.legData.rayCastResult + leg.legData.lastLegPointDelta * dt).sqrMagnitude <= legRadius * legRadius;
    }

    private bool HitNice(RaycastHit _hit, Vector3 translatedDir)
    {
        float dot = Vector3.Dot(_hit.normal, translatedDir);
        // Keeps hits whose surface normal opposes the ray or is nearly perpendicular to it; a
        // floor hit head-on gives a dot near -1 and passes, while surfaces facing along the ray
        // are rejected.
        return dot < 0.087156f;
    }
}
