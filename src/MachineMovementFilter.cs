/*
 * Drives a mech's legs against the ground. LegController keeps the legs of one rigidbody and a
 * LegCollisionSet, leaves TickLegs and UpdateLegs to subclasses, and gives them helpers that work
 * on each leg's ProjectileState. UpdateLegVelocity turns foot movement into a velocity that the
 * step logic reads. FindGround casts a cube ray against the player's machine, while ProbeFoot and
 * PlaceLeg cast physics rays. PlaceLeg tries a forward-biased ray and then a rotated one through
 * TryPlaceOnHit, which classifies the slope, starts the step, updates the freeze flags and sets
 * the foot target, in that order. CommandStub is an injectable command that does nothing when
 * executed.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.Command.Dispatcher;
using Svelto.Command;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

abstract class LegController
{
    /// <summary>
    /// Legs in the order AddLeg received them; the same objects are also passed to legRaycaster.
    /// </summary>
    protected List<CubeMechLeg> legs = new List<CubeMechLeg>();

    protected LegCollisionSet legRaycaster;
    protected MachineRegistry mechSettings;
    protected Rigidbody body;
    /// <summary>
    /// Read by ProbeFoot and PlaceLeg; while it is true, ProbeFoot returns at once and PlaceLeg
    /// only disables the leg.
    /// </summary>
    protected bool isSuspended = false;

    protected float maxStep;
    protected float stepThreshold = 0.6f;
    /// <summary>
    /// Layers that the physics rays in RaycastGround may hit.
    /// </summary>
    protected int groundMask = LayerMasks.LayerMask04;

    /// <summary>
    /// Reused by every FindGround call; hits has one slot, so only the first cube hit is kept.
    /// </summary>
    CubeRaycaster.RaycastArgs raycastArgs = new CubeRaycaster.RaycastArgs();
    HitResult[] hits = new HitResult[1];

    public LegController(Rigidbody rigidBody, MachineRegistry entityDB)
    {
        body = rigidBody;
        mechSettings = entityDB;
        legRaycaster = new LegCollisionSet(body.gameObject);
    }

    public abstract void TickLegs(float deltaSec);

    public abstract void UpdateLegs(float deltaSec);

    /// <summary>
    /// A new leg starts inactive and is handed to legRaycaster.absk as well as stored in legs.
    /// </summary>
    public virtual void AddLeg(CubeMechLeg leg)
    {
        leg.legData.isActive = false;
        legs.Add(leg);
        legRaycaster.absk(leg);
    }

    /// <summary>
    /// List.Remove drops the first matching entry and does nothing if the leg is absent;
    /// legRaycaster.absl receives the leg either way.
    /// </summary>
    public virtual void RemoveLeg(CubeMechLeg leg)
    {
        legs.Remove(leg);
        legRaycaster.absl(leg);
    }

    /// <summary>
    /// Player id that FindGround uses to look up machine settings; it stays 0 until SetLayer is
    /// called.
    /// </summary>
    int playerId;

    public void SetLayer(int playerID)
    {
        playerId = playerID;
    }

    public virtual void OnReset()
    {
    }

    internal virtual void SetSuspended(bool reset)
    {
    }

    protected void SweepLegs(float deltaSec)
    {
        legRaycaster.absr(deltaSec);
    }

    /// <summary>
    /// Stores the foot's velocity in legData.origin and its speed in legData.lifetime, then makes
    /// the current position the start for the next call; deltaSec must be above zero because it
    /// divides. Example: a foot that moved 0.5 units in 0.02 s gets a speed of 25.
    /// </summary>
    protected void UpdateLegVelocity(CubeMechLeg leg, float deltaSec)
    {
        var legData = leg.legData;
        // Update the velocity of the moving foot
        legData.origin = (leg.position - legData.startPosition) / deltaSec;
        legData.lifetime = legData.origin.magnitude;
        legData.startPosition = leg.position;
    }

    protected void FindGround(CubeMechLeg leg)
    {
        ProjectileState legData;
        // The cube ray starts twice the first collider's radius below the leg, along leg.down.
        float radius = leg.colliders[0].radius * 2;
        Vector3 legPosition = leg.position + leg.down * radius;

        Byte3 originPosition = (Byte3)AimMath.ToByte3(leg.transform.localPosition, TargetType.Player);

        raycastArgs.Initialize(legPosition, body, leg.position, leg.down, leg.maxLegLength,
            mechSettings.Get(TargetType.Player, playerId), TargetType.Player, originPosition);
        
        // Searches the player's machine cells, using the settings mechSettings holds for playerId,
        // from the leg downwards up to maxLegLength.
        int count = CubeRaycaster.CastCubeRay(raycastArgs, hits);
        
        if (count > 0)
        {
            legData = leg.legData;
            legData.isReady = true;
            // The hit cell's world position becomes the foot target, and the foot is flagged
            // ready.
            legData.position = AimMath.GetNodeWorldPosition(hits[0].cellHit.Cell, body, TargetType.Player);

            //Force the foot to be straight in the xz plane
            legData.position.Set(leg.position.x, legData.position.y, leg.position.z);
            leg.footPosition = legData.position;
        }
        else
        {
            // With no hit, the previous target stays but the foot is marked not ready.
            leg.legData.isReady = false;
        }
    }

    protected void ProbeFoot(CubeMechLeg leg, float deltaTime)
    {
        if (isSuspended)
            return;

        ProjectileState legData = leg.legData;

        // A locked foot that has not triggered casts along the vector from leg.forcePoint to
        // legData.normal, which this class fills with hit points.
        Vector3 direction = leg.down;
        if (legData.isLocked && !legData.isTriggered)
        {
            direction = legData.normal - leg.forcePoint;
        }

        RaycastHit hit;
        // Probes twice the leg length so ground beyond reach is still seen; only walkable hits on
        // groundMask count.
        bool didHit = RaycastGround(leg.position, direction, leg.maxLegLength * 2, out hit);
        if (didHit)
        {
            // Only flat (canBounce) or steep (isVisible) surfaces, as last classified, update the
            // target normal and distance.
            if (legData.canBounce || legData.isVisible)
            {
                legData.target = hit.normal;
                legData.minDistance = Vector3.Distance(leg.position, hit.point);

                // The foot position moves to the hit point only on steep ground or for a hidden
                // leg; a hidden leg also copies the point to its graphics.
                if (legData.isVisible || leg.isHidden)
                {
                    if (leg.isHidden)
                        leg.legGraphics.hiddenGroundPoint = hit.point;

                    legData.position = hit.point;
                    legData.normal = hit.point;
                }
            }
        }
    }

    /// <summary>
    /// Chooses a foot target for one leg: first a ray along leg.down biased forward by the foot's
    /// speed, then, if the leg points within 70 degrees of world down, a ray rotated by up to 45
    /// degrees. If neither hits usable ground, or the controller is suspended, the leg stops
    /// charging and is disabled.
    /// </summary>
    protected void PlaceLeg(CubeMechLeg leg, float deltaTime)
    {
        var movement = leg.movement;
        var legData = leg.legData;
        var maxLegLength = leg.maxLegLength;

        if (!isSuspended)
        {
            // Rays start one collider radius below the leg and are shortened by the same radius,
            // so the reach measured from the leg origin is unchanged.
            float legRadius = leg.colliders[0].radius;
            Vector3 legPosition = leg.position + leg.down * legRadius;
            maxLegLength -= legRadius;

            Vector3 down = leg.down;
            // t is the foot's speed as a fraction of the maximum leg speed, clamped to 0..1.
            float t = Mathf.Clamp01(legData.lifetime / movement.GetMaxLegSpeed());
            if (legData.isLocked == false && Mathf.Abs(legData.lifetime) > fastestLegSpeedThreshold)
            {
                // Adds validLegRadius * 0.5 * percentageOfForwardStride * t along the foot's
                // velocity. Example: radius 2, stride 1 and t 0.5 shift the down vector by 0.5
                // units, and the result is not normalized.
                down += legData.origin.normalized *
                         (leg.validLegRadius * forwardCheckPercentage * leg.percentageOfForwardStride) * t;
            }

            var foundValidGroundRaycast = TryPlaceOnHit(leg, legPosition, down, maxLegLength, deltaTime);
            if (foundValidGroundRaycast)
                return;

            if (Vector3.Angle(Vector3.down, leg.down) < quaternionDirectionClampAngle)
            {
                // Removes the forward component from the foot velocity. The rotation axis is
                // perpendicular to what remains and to leg.down, and the angle grows with t, so a
                // foot at full speed tilts the ray by 45 degrees.
                float alignment = Vector3.Dot(leg.forward, legData.origin);
                Vector3 alignedDirection = legData.origin - leg.forward * alignment;
                Quaternion rotation = Quaternion.AngleAxis(quaternionDirectionRotationAngle * t,
                    Vector3.Cross(alignedDirection.normalized, leg.down));
                Vector3 rotatedDown = rotation * leg.down;
                foundValidGroundRaycast = TryPlaceOnHit(leg, legPosition, rotatedDown, maxLegLength, deltaTime);
                if (foundValidGroundRaycast)
                    return;
            }
        }

        // Reached when the controller is suspended or when both rays fail.
        legData.SetCharging(false);
        legData.SetEnabled(false);
    }

    /// <summary>
    /// Classification runs before the flag test, so the flags reflect this hit. A flat hit, or a
    /// steep hit while the leg is already charging, commits the step, because an unwalkable hit
    /// clears charging.
    /// </summary>
    bool TryPlaceOnHit(CubeMechLeg leg, Vector3 legPosition, Vector3 down, float maxLegLength, float deltaTime)
    {
        RaycastHit hit;
        ProjectileState legData = leg.legData;

        var returned = RaycastGround(legPosition, down, maxLegLength, out hit);
        if (returned)
        {
            ClassifySurface(leg, hit);

            if (legData.canBounce || legData.IsCharging())
            {
                StartStep(leg);
                UpdateFreezeState(leg);
                SetFootTarget(leg, hit, deltaTime);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts only hits on groundMask within length whose normal passes IsWalkableNormal.
    /// </summary>
    bool RaycastGround(Vector3 origin, Vector3 destination, float length, out RaycastHit hit)
    {
        if ((Physics.Raycast(origin, destination, out hit, length, groundMask) &&
             IsWalkableNormal(hit, destination)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// ghostFootPosition is the current foot's offset from the target plus one frame of foot
    /// travel. The foot stays valid only when it is locked and that offset is within maxDistance,
    /// compared squared to avoid a square root.
    /// </summary>
    bool IsFootStillValid(CubeMechLeg leg, Vector3 newPosition, float maxDistance, float deltaSec)
    {
        ProjectileState legData = leg.legData;
        Vector3 ghostFootPosition = leg.footPosition - legData.position + legData.origin * deltaSec;

        if (legData.isLocked && ghostFootPosition.sqrMagnitude <= maxDistance * maxDistance)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The dot product of the hit normal with the ray direction must be below angularSegment:
    /// surfaces facing back along the ray give negative values and pass, while those facing away
    /// beyond that small margin fail.
    /// </summary>
    bool IsWalkableNormal(RaycastHit hitInfo, Vector3 down)
    {
        float angle = Vector3.Dot(hitInfo.normal, down);
        bool returnValue = angle < angularSegment;
        return returnValue && (angle < angularSegment);
    }

    /// <summary>
    /// On the first steep hit the foot freezes and stores its reversed velocity. While frozen and
    /// not triggered, a steep hit triggers once the foot moves against its velocity at freeze time
    /// (dot with the stored value at least 0), and a flat hit unfreezes. Example: origin (1,0,0) at
    /// freeze stores (-1,0,0); a later origin (-0.5,0,0) gives a dot of 0.5 and triggers.
    /// </summary>
    void UpdateFreezeState(CubeMechLeg leg)
    {
        ProjectileState legData = leg.legData;

        if (legData.isFrozen == false && legData.isVisible)
        {
            legData.isFrozen = true;
            legData.velocity = -legData.origin;
        }
        else if (legData.isFrozen == true && legData.isTriggered == false)
        {
            if (legData.isVisible)
            {
                float dot = Vector3.Dot(legData.velocity, legData.origin);
                if (dot >= 0)
                {
                    legData.isTriggered = true;
                }
            }
            else if (legData.canBounce)
            {
                legData.isFrozen = false;
            }
        }
    }

    /// <summary>
    /// Measures the slope as the angle in degrees between world up and the hit normal; clamping
    /// keeps Acos defined under rounding. Below 60 degrees (55 once triggered) counts as flat,
    /// below 80 as steep, and anything steeper clears the flags and charging. Example: a 57 degree
    /// slope is flat before triggering and steep after.
    /// </summary>
    void ClassifySurface(CubeMechLeg leg, RaycastHit hitInfo)
    {
        ProjectileState legData = leg.legData;
        float dot = Vector3.Dot(Vector3.up, hitInfo.normal);
        dot = Mathf.Clamp(dot, -1, 1);
        float angle = Mathf.Acos(dot);
        angle *= Mathf.Rad2Deg;

        float maxAngle = maxEndOfStepAngle;

        if (legData.isTriggered == true)
            maxAngle -= maxEndOfStepAngle_Offset;

        if (angle < maxAngle)
        {
            legData.canBounce = true;
            legData.isVisible = false;
            legData.isTriggered = false;
        }
        else if (angle < maxEndStopAngle)
        {
            legData.canBounce = false;
            legData.isVisible = true;
        }
        else
        {
            legData.canBounce = false;
            legData.isVisible = false;
            legData.SetCharging(false);
            legData.isTriggered = false;
        }
    }

    /// <summary>
    /// A leg not yet charging restarts its step timer and is enabled. If IsCharging is still false,
    /// the leg is also flagged isMovingUpwards when its vertical velocity is below -2, that is,
    /// when it moves down faster than 2 units per second.
    /// </summary>
    void StartStep(CubeMechLeg leg)
    {
        ProjectileState legData = leg.legData;

        if (legData.IsCharging() == false)
        {
            leg.legGraphics.stepTime = 0;
            legData.SetEnabled(true);
        }

        float dot = Vector3.Dot(legData.origin, Vector3.up);
        if (legData.IsCharging() == false && dot < -moveUpwardsTravelSpeedThreshold)
        {
            leg.legGraphics.isMovingUpwards = true;
        }
    }

    /// <summary>
    /// Marks the leg charging and records the surface normal. The foot target moves to the hit only
    /// when the rig is mid-step (stepping, not landed) or the current foot is no longer valid
    /// within half of validLegRadius. A locked leg also copies the new target into legData.normal,
    /// which ProbeFoot aims at.
    /// </summary>
    void SetFootTarget(CubeMechLeg leg, RaycastHit hitInfo, float deltaSec)
    {
        ProjectileState legData = leg.legData;

        legData.SetCharging(true);
        legData.direction = hitInfo.normal;

        bool rigAlreadyUpdating = leg.legGraphics.isStepping && !leg.legGraphics.hasLanded;

        bool movingTooFastThatWeDontNeedNewFootPos = IsFootStillValid(leg, hitInfo.point, leg.validLegRadius * forwardCheckPercentage, deltaSec);

        if (rigAlreadyUpdating || movingTooFastThatWeDontNeedNewFootPos == false)
        {
            legData.position = hitInfo.point;

            if (legData.isLocked)
                legData.normal = legData.position;
        }
    }

    /// <summary>
    /// Angles are in degrees; the speed thresholds are compared with legData.lifetime or with the
    /// vertical part of legData.origin.
    /// </summary>
    const float fastestLegSpeedThreshold = 0.1f;
    const float forwardCheckPercentage = 0.5f;
    const float quaternionDirectionClampAngle = 70f;
    const float quaternionDirectionRotationAngle = 45f;
    const float angularSegment = 0.08660254f;
    const float maxEndOfStepAngle = 60f;
    const float maxEndOfStepAngle_Offset = 5f;
    const float maxEndStopAngle = 80f;
    const float moveUpwardsTravelSpeedThreshold = 2f;
}

/// <summary>
/// Inject returns the same instance and Execute has no body, so running the command has no effect;
/// its three injected properties have private getters only.
/// </summary>
sealed class CommandStub : IInjectableCommand<object>
{
    [Inject]
    public CommandContext CommandContext { private get; set; }
    [Inject]
    public MachineRegistry MechSettings { private get; set; }
    [Inject]
    public CommandBuilder EventBus { private get; set; }

    public ICommand Inject(object nativeObject)
    {
        return this;
    }

    public void Execute()
    {
    }
}
