/*
 * Drives a rigidbody-mounted machine on cube legs. Each frame it reads control input into a -1/0/1
 * direction, decides jumps, locks or frees legs, and sums per-leg spring, strafe, halting, damping
 * and sway forces, applying them at each leg's force point. SimulateLegs handles input and moves
 * the LegBalancer owner, while UpdateLegTargets runs jump timing, self-righting and the per-leg
 * force pass. Building mode works in each leg's face frame, and otherwise directions come from the
 * CameraAngleTracker. While the alignment rectifier runs, input, ground finding and self-righting
 * are suspended and legs are marked flipped, and flipped legs or isPaused switch off leg forces.
 */
using Simulation;
using UnityEngine;
using Svelto.ES.Legacy;

internal sealed class CubeLegController : LegSolver, IAlignmentRectifierListener, IComponent
{
    /// <summary>
    /// Numerator of the ratio that weights angular velocity in UpdateSelfRighting; it is divided by
    /// the current righting strength, so spin counts for more as strength fades.
    /// </summary>
    float _selfCorrectorDampeningCoefficient = 60.0f;
    /// <summary>
    /// Peak self-righting strength: each frame adds up to this many degrees per second, times dt,
    /// of angular velocity on the pitch and roll axes.
    /// </summary>
    float _selfCorrectorForce = 90.0f;

    /// <summary>
    /// Seconds after the last frame with a held leg during which self-righting runs at full
    /// strength.
    /// </summary>
    float _selfCorrectorDelay = 1;
    /// <summary>
    /// Seconds over which self-righting strength then falls linearly to zero; after delay plus this
    /// span no torque is applied until a leg is held again.
    /// </summary>
    float _selfCorrectorWarmupDuration = 1;
    /// <summary>
    /// Seconds legs stay flipped after a jump, counted only while isPaused is false.
    /// </summary>
    float _jumpCooldown = 0.6f;
    /// <summary>
    /// Share of a downward-pointing move force that CalculateMoveForce may remove; a force straight
    /// down loses half.
    /// </summary>
    float _gravityLimitScale = 1.0f / 2.0f; //0.5f

    IMachineControl _control;

    Vector3 _direction;

    /// <summary>
    /// Time.realtimeSinceStartup at the last UpdateSelfRighting call where any leg was held;
    /// self-righting time is measured from here.
    /// </summary>
    float _selfCorrectorTimerBase;

    /// <summary>
    /// Rigidbody mass last spread across the legs by OnWeightChanged, compared after rounding to
    /// detect mass changes.
    /// </summary>
    float _totalWeight;

    /// <summary>
    /// Counts down from _jumpCooldown in FreeEmMove; reaching zero clears IsFlipped on every leg.
    /// </summary>
    float _jumpTimer;

    /// <summary>
    /// Rebuilt by UpdateJumpRequest on every input read and consumed by FreeEmMove.
    /// </summary>
    bool _jumpRequested;

    Rigidbody _rBody;
    /// <summary>
    /// Stays false until the first UpdateLegTargets call with legs, which only sets it and returns,
    /// so leg targets are first processed one call later.
    /// </summary>
    bool _justEnabled;
    Transform _transform;
    /// <summary>
    /// False only between AlignmentRectifierStarted and AlignmentRectifierEnded; gates input,
    /// ground finding and self-righting.
    /// </summary>
    bool _initialAlignmentCorrectorCompleted = true;
    CameraAngleTracker _cameraAngleTracker;
    /// <summary>
    /// Updated from camera yaw only outside building mode; while true, legs are never locked and
    /// HaltCorrection adds nothing.
    /// </summary>
    bool _isSelfRighting;
    /// <summary>
    /// Chooses face-relative input, MovementCheck strafing and ClampTorsoCorrectionBuilding instead
    /// of the camera-relative forces; it is set only in the constructors.
    /// </summary>
    bool _isBuilding;

    /// <summary>
    /// Building mode is chosen here when camera control is inactive at construction time.
    /// </summary>
    public CubeLegController(GameObject mech, IMachineControl control, int teamId, CameraAngleTracker cameraAngleTracker)
    {
        // The first Rigidbody found in the machine hierarchy; every force, mass and velocity below
        // uses it.
        _rBody = mech.GetComponentInChildren<Rigidbody>();

        _control = control;

        owner = new LegBalancer(_rBody.gameObject);
        
        // teamId is stored in groundLayerMask as given.
        groundLayerMask = teamId;
        _cameraAngleTracker = cameraAngleTracker;
        _isBuilding = !cameraAngleTracker.IsCameraControlActive();
    }

    /// <summary>
    /// Always uses building mode and leaves _cameraAngleTracker null; every use of the tracker sits
    /// behind a !_isBuilding check, so this path never reaches it.
    /// </summary>
    public CubeLegController(GameObject mech, IMachineControl control, int teamId)
    {
        _rBody = mech.GetComponentInChildren<Rigidbody>();

        _control = control;

        owner = new LegBalancer(_rBody.gameObject);

        groundLayerMask = teamId;

        _isBuilding = true;
    }

    #region AlignmentRectifier API
    /// <summary>
    /// Clears the input direction, sets groundDistance to float.MaxValue and marks every current
    /// leg as moving; legs added during alignment are marked in AddLeg.
    /// </summary>
    void IAlignmentRectifierListener.AlignmentRectifierStarted()
    {
        _initialAlignmentCorrectorCompleted = false;

        _direction = Vector3.zero;
        groundDistance = float.MaxValue;

        for (int i = 0; i < legs.Count; i++)
        {
            SetLegAsMoving(legs[i].legData);
        }
    }

    void IAlignmentRectifierListener.AlignmentRectifierEnded()
    {
        _initialAlignmentCorrectorCompleted = true;
    }

    /// <summary>
    /// Releases the leg's hold and flags it as flipped, which stops ApplyForces from pushing with
    /// it.
    /// </summary>
    void SetLegAsMoving(CubeFaceTracker legData)
    {
        legData.SetHeld(false);
        legData.IsFlipped = true;
    }
    #endregion

    #region _ES Callbacks
    public override void AddLeg(CubeLeg cube)
    {
        base.AddLeg(cube);

        // The leg count changed, so every leg's Speed share is recomputed.
        OnWeightChanged();

        // A leg added mid-alignment is released like the others so it does not push on its own.
        if (!_initialAlignmentCorrectorCompleted)
        {
            SetLegAsMoving(cube.legData);
        }
    }

    public override void RemoveLeg(CubeLeg cube)
    {
        base.RemoveLeg(cube);

        OnWeightChanged();
    }

    public override void SimulateLegs(float dt)
    {
        if (legs.Count <= 0)
            return;

        // Input is ignored during alignment, so _direction stays at the zero set by
        // AlignmentRectifierStarted.
        if (_initialAlignmentCorrectorCompleted)
        {
            UpdateControl();
        }

        owner.transformMove(dt);
    }

    public override void UpdateLegTargets(float dt)
    {
        if (legs.Count <= 0)
            return;

        // The first call with legs only arms the flag, so forces start one update later.
        if (!_justEnabled)
        {
            _justEnabled = true;

            return;
        }

        // Order matters: weight shares are refreshed first, then FreeEmMove may launch a jump,
        // flipping legs and pausing before the per-leg pass, so a launch frame applies no leg
        // forces.
        CheckWeightChanged();

        FreeEmMove(dt);

        if (_initialAlignmentCorrectorCompleted)
            UpdateSelfRighting(dt);

        if (!_isBuilding)
            _isSelfRighting = _cameraAngleTracker.IsYawBeyond(15f);

        for (int i = 0; i < legs.Count; i++)
        {
            UpdateLegMovement(legs[i], dt);
        }
    }

    public override void Tick()
    {
        // Enters the jumped state without the upward impulse by pausing and flipping every leg;
        // the cooldown only runs after UpdateJumpRequest clears isPaused when up input is
        // released.
        isPaused = true;

        ActivateJump();
    }
    #endregion

    #region Input
    void UpdateControl()
    {
        ReadInput();

        UpdateJumpRequest();
    }

    /// <summary>
    /// Quantises each axis to -1, 0 or 1 (up wins over down), so the horizontal squared magnitude
    /// is always 0, 1 or 2; with no control the previous direction is kept.
    /// </summary>
    void ReadInput()
    {
        if (_control != null)
        {
            _direction = Vector3.zero;

            if (_control.horizontalAxis > 0)
                _direction.x = 1;
            else if (_control.horizontalAxis < 0)
                _direction.x = -1;
            else
                _direction.x = 0;

            if (_control.moveUpwards)
                _direction.y = 1;
            else if (_control.moveDown)
                _direction.y = -1;
            else
                _direction.y = 0;

            if (_control.forwardAxis > 0)
                _direction.z = 1;
            else if (_control.forwardAxis < 0)
                _direction.z = -1;
            else
                _direction.z = 0;

            // In building mode, moving backward mirrors sideways input: back plus right gives (-1,
            // y, -1).
            if (_isBuilding && _direction.z < -0.5f)
                _direction.x = -_direction.x;
        }
    }

    void UpdateJumpRequest()
    {
        // A request needs up held, no pause and no flipped leg; any flipped leg returns early,
        // leaving the request false.
        _jumpRequested = false;

        if (_direction.y > 0)
        {
            if (!isPaused)
            {
                for (int i = 0; i < legs.Count; i++)
                {
                    if (legs[i].legData.IsFlipped)
                        return;
                }

                _jumpRequested = true;
            }
        }
        else
        {
            // Releasing up clears isPaused, so holding up after a jump cannot trigger another, and
            // the cooldown in FreeEmMove starts counting.
            isPaused = false;
        }
    }
    #endregion

    #region Move
    void UpdateLegMovement(CubeLeg cube, float dt)
    {
        // Per-leg pipeline: refresh cached values, restart the step if needed, pick ride height,
        // find ground after alignment, update leg velocity, then apply forces.
        cube.UpdateCachedValues();

        // SetLegData sets IsRotating itself, so it runs only after IsRotating has been cleared.
        if (!cube.legData.IsRotating)
        {
            SetLegData(cube, dt);
        }

        SetLegLocked(cube);

        if (_initialAlignmentCorrectorCompleted)
        {
            FindGround(cube, dt);
        }

        UpdateLegVelocity(cube, dt);

        ApplyForces(cube, dt);
    }

    /// <summary>
    /// Restarts the leg's step from its current foot position with a zero target and zero Duration.
    /// </summary>
    void SetLegData(CubeLeg cube, float dt)
    {
        cube.legData.IsRotating = true;
        cube.legData.targetPosition = Vector3.zero;
        cube.legData.Duration = 0;
        cube.legData.offset = cube.legData.startPosition = cube.exactFootPosition;
    }

    void ApplyForces(CubeLeg cube, float dt)
    {
        // Lock state is updated even for flipped or paused legs in building mode, since
        // UpdateFaceSpecificLimits ignores those flags there.
        UpdateFaceSpecificLimits(cube);

        if (!cube.legData.IsFlipped && !isPaused)
		{
            Vector3 force = Vector3.zero;

            Vector3 relativeDirection = CalculateRelativeDirection(cube);

            // Only held legs contribute; an unheld, unflipped leg still calls AddForceAtPosition
            // with a zero force.
            if (cube.legData.IsHeld())
            {
                force += CalculateMoveForce(cube);

                force += AlignLegToFloor(cube);

                force += CalculateStrafeForce(cube, relativeDirection);

                force += ClampTorsoCorrection(cube);

                force += CalculateSpeedDamping(cube);

                force += UpdateSwaggerForce(cube);
            }

            _rBody.AddForceAtPosition(force, cube.forcePoint);
        }
    }

    /// <summary>
    /// In building mode only, maps input (x, y, z) into the leg's face frame. Front gives (x, y,
    /// -z), Back (-x, y, z), Left (z, y, x) and Right (-z, y, -x). A snapped leg also negates x for
    /// Front and Back, or z for Left and Right. Other faces, and all input outside building mode,
    /// pass through unchanged.
    /// </summary>
    Vector3 CalculateRelativeDirection(CubeLeg leg)
    {
        Vector3 directionCorrected = _direction;

        if (_isBuilding)
        {
            switch (leg.legData.GetFace())
            {
                case CubeFace.Front:
                    directionCorrected = Vector3.Reflect(directionCorrected, Vector3.forward);
                    if (leg.legData.IsSnapped)
                    {
                        directionCorrected = Vector3.Reflect(directionCorrected, Vector3.right);
                    }
                    break;

                case CubeFace.Back:

                    directionCorrected = NormTurn(directionCorrected, 180, Vector3.up);
                    directionCorrected = Vector3.Reflect(directionCorrected, Vector3.forward);
                    if (leg.legData.IsSnapped)
                    {
                        directionCorrected = Vector3.Reflect(directionCorrected, Vector3.right);

                    }
                    break;

                case CubeFace.Left:
                    directionCorrected = NormTurn(directionCorrected, -90, Vector3.up);
                    directionCorrected = Vector3.Reflect(directionCorrected, Vector3.right);
                    if (leg.legData.IsSnapped)
                    {
                        directionCorrected = Vector3.Reflect(directionCorrected, Vector3.forward);
                    }
                    break;

                case CubeFace.Right:
                    directionCorrected = NormTurn(directionCorrected, 90, Vector3.up);
                    directionCorrected = Vector3.Reflect(directionCorrected, Vector3.right);
                    if (leg.legData.IsSnapped)
                    {
                        directionCorrected = Vector3.Reflect(directionCorrected, Vector3.forward);
                    }
                    break;
            }
        }
        return (directionCorrected);
    }

    Vector3 NormTurn(Vector3 originalVec, float angle, Vector3 axis)
    {
        Quaternion q = Quaternion.AngleAxis(angle, axis);

        return q * originalVec;
    }

    void SetLegLocked(CubeLeg cube)
    {
        // Holding down selects groundingHeight as the ride height in legData.scale, and anything
        // else selects flyingHeight; JumpForce and AlignLegToFloor steer toward it.
        if (_direction.y < 0)
        {
            cube.legData.scale = cube.movement.groundingHeight;
        }
        else
        {
            cube.legData.scale = cube.movement.flyingHeight;
        }
    }

    void UpdateFaceSpecificLimits(CubeLeg cube)
    {
        // Outside building mode, only held and unflipped legs are updated, and only while not
        // paused.
        if ((!_isBuilding && !cube.legData.IsFlipped && !isPaused && cube.legData.IsHeld()) || _isBuilding)
        {
            Vector3 _flatDirection = _direction;

            _flatDirection.y = 0;

            if (!cube.legData.IsLocked)
            {
                // Input components are -1, 0 or 1, so this test means no horizontal key at all.
                if (_flatDirection.sqrMagnitude < 0.1f && !_isSelfRighting)
                {
                    cube.legData.IsLocked = true;

                    // lastPosition and legData.velocity become the anchors used by
                    // ClampTorsoCorrectionBuilding and ClampTorsoCorrectionNormal.
                    cube.legData.lastPosition = cube.legData.offset;

                    cube.legData.velocity = _rBody.position;
                }
            }
            else
            {
                if ((_flatDirection.sqrMagnitude >= 0.1f || _isSelfRighting))
                {
                    cube.legData.IsLocked = false;
                }
            }
        }
    }

    /// <summary>
    /// Spring force toward ride height from JumpForce, weakened when it points downward, so legs
    /// pull the body down less than they push it up.
    /// </summary>
    Vector3 CalculateMoveForce(CubeLeg cube)
    {
        Vector3 result = new Vector3();

        result = cube.movement.moveForce * JumpForce(cube);

        float _dot = Vector3.Dot(Vector3.up, result.normalized);
        // Maps the cosine to 0..1, where 0 is straight down and 0.5 horizontal. Straight down
        // gives |0*2-1| = 1, so the force is cut by half; horizontal loses nothing. A zero force
        // normalises to zero, giving 0.5 and no cut.
        _dot = (_dot + 1) * 0.5f;

        if (_dot < 0.5f)
		{
            result -= result * _gravityLimitScale * Mathf.Abs(_dot * 2 - 1);
        }

        result *= cube.diminishingReturns.diminishingReturnsValue;

        Debug.DrawRay(cube.forcePoint, result * 0.001f, Color.white);

        return result;
    }

    /// <summary>
    /// Pushes along the leg's down axis in proportion to the foot target's reach along up, clamped
    /// to maxSpeed and weighted by how close groundDistance is to ride height.
    /// </summary>
    Vector3 AlignLegToFloor(CubeLeg cube)
    {
        Vector3 result = new Vector3();

        float _dot = Vector3.Dot(cube.legData.targetPosition, cube.up);
        // 1 at exact ride height, falling linearly to 0 when off by scale or more: scale 2 with
        // groundDistance 3 gives 1 - 0.5 = 0.5.
        float _input = (1 - (1 / cube.legData.scale) * Mathf.Clamp(Mathf.Abs(groundDistance - cube.legData.scale), 0, cube.legData.scale));
        float _kp = Mathf.Clamp(cube.movement.gain * _dot, -cube.movement.maxSpeed, cube.movement.maxSpeed);

        result = cube.down * _kp * _input * cube.diminishingReturns.diminishingReturnsValue;

        Debug.DrawRay(cube.forcePoint, result * 0.001f, Color.red);

        return result;
    }

    /// <summary>
    /// Piecewise spring on groundDistance against ride height: full up when closer than scale -
    /// maxJumpDistance, linear inside each band, zero exactly at scale, full down beyond scale +
    /// maxJumpDistance. With scale 2 and band 1, distance 1.5 gives 0.5 up and 2.25 gives 0.25
    /// down.
    /// </summary>
    Vector3 JumpForce(CubeLeg cube)
    {
        if (groundDistance < cube.legData.scale - cube.movement.maxJumpDistance)
        {
            return cube.up;
        }
        else if (groundDistance < cube.legData.scale)
        {
            return cube.up * (cube.legData.scale - groundDistance) / cube.movement.maxJumpDistance;
        }
        else if (groundDistance > cube.legData.scale + cube.movement.maxJumpDistance)
        {
            return cube.down;
        }
        else if (groundDistance > cube.legData.scale)
        {
            return cube.down * (groundDistance - cube.legData.scale) / cube.movement.maxJumpDistance;
        }
        else
        {
            return Vector3.zero;
        }
    }

    Vector3 CalculateStrafeForce(CubeLeg cube, Vector3 direction)
    {
        if (_isBuilding)
        {
            return MovementCheck(cube, direction);
        }

        return MovementCheckEveryWayOtherThanBuilding(cube, direction);
    }

    /// <summary>
    /// Positive x strafes along cube.right and positive z along cube.back. An axis with input
    /// between -0.1 and 0.1 gets a halting force instead, along cube.left for x and cube.forward
    /// for z.
    /// </summary>
    Vector3 MovementCheck(CubeLeg cube, Vector3 direction)
    {
        Vector3 result = Vector3.zero;

        if (direction.x > 0.1f)
        {
            result += AssignStrafeForce(cube, cube.right, cube.movement.lateralForce);
        }

        if (direction.x < -0.1f)
        {
            result += AssignStrafeForce(cube, cube.left, cube.movement.lateralForce);
        }

        if (direction.x < 0.1f && direction.x > -0.1f)
        {
            if (cube.legData.IsAxisFace())
            {
                result += AssignHaltingForce(cube, cube.left, cube.movement.haltingForce);
            }
            else
            {
                result += AssignHaltingForce(cube, cube.left, cube.movement.haltingForce);
            }
        }

        if (direction.z > 0.1f)
        {
            result += AssignStrafeForce(cube, cube.back, cube.movement.longitudinalForce);
        }

        if (direction.z < -0.1f)
        {
            result += AssignStrafeForce(cube, cube.forward, cube.movement.longitudinalForce);
        }

        if (direction.z < 0.1f && direction.z > -0.1f)
        {
            if (cube.legData.IsAxisFace())
            {
                result += AssignHaltingForce(cube, cube.forward, cube.movement.haltingForce);
            }
            else
            {
                result += AssignHaltingForce(cube, cube.forward, cube.movement.haltingForce);
            }
        }

        return result;
    }

    Vector3 MovementCheckEveryWayOtherThanBuilding(CubeLeg cube, Vector3 direction)
    {
        Vector3 result = Vector3.zero;

        result += StrafeCorrection(cube, direction);
        result += HaltCorrection(cube, direction);

        result += ClampTorsoCorrectionEveryWayOtherThanBuilding(cube);
        result += FlattenTorsoCorrectionEveryWayOtherThanBuilding(cube);

        return result;
    }

    /// <summary>
    /// Every leg pushes the same world way: input z along the camera target's forward and x along
    /// its right, both with lateralForce.
    /// </summary>
    Vector3 StrafeCorrection(CubeLeg cube, Vector3 direction)
    {
        Vector3 result = Vector3.zero;

        Vector3 forwardHat = _cameraAngleTracker.GetTargetForward();
        Vector3 strafeHat = _cameraAngleTracker.GetTargetRight();

        if (direction.z > 0.1f)
        {
            result += AssignStrafeForce(cube, forwardHat, cube.movement.lateralForce);
        }
        else if (direction.z < -0.1f)
        {
            result += AssignStrafeForce(cube, -forwardHat, cube.movement.lateralForce);
        }

        if (direction.x > 0.1f)
        {
            result += AssignStrafeForce(cube, strafeHat, cube.movement.lateralForce);
        }
        else if (direction.x < -0.1f)
        {
            result += AssignStrafeForce(cube, -strafeHat, cube.movement.lateralForce);
        }

        return result;
    }

    /// <summary>
    /// On an idle axis, brakes drift unless self-righting. Axis faces brake cube.forward for idle z
    /// and cube.left for idle x; other faces brake the reverse pairing.
    /// </summary>
    Vector3 HaltCorrection(CubeLeg cube, Vector3 direction)
    {
        Vector3 result = Vector3.zero;

        if (direction.z < 0.1f && direction.z > -0.1f && _isSelfRighting == false)
        {
            if (cube.legData.IsAxisFace())
            {
                result += AssignHaltingForce(cube, cube.forward, cube.movement.haltingForce);
            }
            else
            {
                result += AssignHaltingForce(cube, cube.left, cube.movement.haltingForce);
            }
        }

        if (direction.x < 0.1f && direction.x > -0.1f && _isSelfRighting == false)
        {
            if (cube.legData.IsAxisFace())
            {
                result += AssignHaltingForce(cube, cube.left, cube.movement.haltingForce);
            }
            else
            {
                result += AssignHaltingForce(cube, cube.forward, cube.movement.haltingForce);
            }
        }

        return result;
    }

    /// <summary>
    /// Turns the body toward the camera target. Beyond a 3.75 dead zone either way, each leg pushes
    /// tangentially according to face and snap state, and the pattern reverses for positive yaw;
    /// legs matching none of the four cases add nothing.
    /// </summary>
    Vector3 ClampTorsoCorrectionEveryWayOtherThanBuilding(CubeLeg cube)
    {
        Vector3 result = Vector3.zero;

        float localZ = _cameraAngleTracker.GetRelativeYaw();

        if (localZ < -3.75f)
        {
            if ((cube.legData.GetFace() == CubeFace.Left && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Right && cube.legData.IsSnapped))
            {
                result += AssignStrafeForce(cube, cube.back, cube.movement.lateralForce);
            }
            else if ((cube.legData.GetFace() == CubeFace.Right && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Left && cube.legData.IsSnapped))
            {
                result += AssignStrafeForce(cube, cube.forward, cube.movement.lateralForce);
            }
            else if ((cube.legData.GetFace() == CubeFace.Front && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Back && cube.legData.IsSnapped))
            {
                result += AssignStrafeForce(cube, cube.right, cube.movement.lateralForce);
            }
            else if ((cube.legData.GetFace() == CubeFace.Back && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Front && cube.legData.IsSnapped))
            {
                result += AssignStrafeForce(cube, cube.left, cube.movement.lateralForce);
            }
        }
        else if (localZ > 3.75f)
        {
            if ((cube.legData.GetFace() == CubeFace.Left && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Right && cube.legData.IsSnapped))
            {
                result += AssignStrafeForce(cube, cube.forward, cube.movement.lateralForce);
            }
            else if ((cube.legData.GetFace() == CubeFace.Right && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Left && cube.legData.IsSnapped))
            {
                result += AssignStrafeForce(cube, cube.back, cube.movement.lateralForce);
            }
            else if ((cube.legData.GetFace() == CubeFace.Front && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Back && cube.legData.IsSnapped))
            {
                result += AssignStrafeForce(cube, cube.left, cube.movement.lateralForce);
            }
            else if ((cube.legData.GetFace() == CubeFace.Back && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Front && cube.legData.IsSnapped))
            {
                result += AssignStrafeForce(cube, cube.right, cube.movement.lateralForce);
            }
        }

        // Below 15 the push is scaled by |yaw|/15 * 0.5: yaw 7.5 gives 0.25 and yaw 14 about 0.47,
        // while 15 or more keeps the full force.
        if (Mathf.Abs(localZ) < 15)
        {
            float _threshold = Mathf.Abs(localZ) / 15;

            result *= (_threshold) * 0.5f;
        }

        Debug.DrawRay(cube.forcePoint, result * 0.001f, Color.blue);

        return result;
    }

    /// <summary>
    /// While relative yaw is within 15 either way, two face groups brake with ten times
    /// haltingForce: left-unsnapped or right-snapped legs along cube.back, and front-unsnapped or
    /// back-snapped legs along cube.right. Other legs return zero.
    /// </summary>
    Vector3 FlattenTorsoCorrectionEveryWayOtherThanBuilding(CubeLeg cube)
    {
        Vector3 result = Vector3.zero;

        float localX = _cameraAngleTracker.GetRelativeYaw();

        if (localX > -15 && localX < 15)
		{
            if ((cube.legData.GetFace() == CubeFace.Left && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Right && cube.legData.IsSnapped))
            {
                result += AssignHaltingForce(cube, cube.back, cube.movement.haltingForce * 10);
            }
            else if ((cube.legData.GetFace() == CubeFace.Front && !cube.legData.IsSnapped) || (cube.legData.GetFace() == CubeFace.Back && cube.legData.IsSnapped))
            {
                result += AssignHaltingForce(cube, cube.right, cube.movement.haltingForce * 10);
            }
        }

        return result;
    }

    /// <summary>
    /// Full push while the foot target has no component along direction, shrinking as that
    /// projection nears maxStutter, and reversing down to -1 at twice maxStutter. With maxStutter
    /// 0.5 and projection 0.25, the push is 0.5 of value.
    /// </summary>
    Vector3 AssignStrafeForce(CubeLeg cube, Vector3 direction, float value)
	{
        Vector3 result;

        float _dot = Vector3.Dot(direction, cube.legData.targetPosition);
        float _input = Mathf.Clamp((1 - _dot / cube.movement.maxStutter), -1, 1);
        float _input2 = _input * value;

        _input2 *= cube.diminishingReturns.diminishingReturnsValue;

        result = direction * _input2;

        Debug.DrawRay(cube.forcePoint, result * 0.001f, Color.magenta);

        return result;
    }

    /// <summary>
    /// Opposes the foot target's projection on direction, in proportion to it and to Threshold's
    /// factor, clamped to plus or minus maxSpeed before diminishing returns.
    /// </summary>
    Vector3 AssignHaltingForce(CubeLeg cube, Vector3 direction, float value)
    {
        Vector3 result;

        float _dot = Vector3.Dot(cube.legData.targetPosition, direction);
        float _input = Threshold(cube.movement.maxStutter, _dot);
        float _kp = Mathf.Clamp(value * (_dot * _input), -cube.movement.maxSpeed, cube.movement.maxSpeed);

        _kp *= cube.diminishingReturns.diminishingReturnsValue;

        result = - direction * _kp;

        Debug.DrawRay(cube.forcePoint, result * 0.001f, Color.cyan);

        return result;
    }

    /// <summary>
    /// Gain from |value| against max. Below max*0.25 (max*0.1 outside building mode) it is that
    /// floor fraction, up to max*0.75 it is |value|/(0.75*max), and beyond that it is 1. In
    /// building mode with max 1: 0.1 gives 0.25, 0.5 about 0.67, 0.9 gives 1.
    /// </summary>
    float Threshold(float max, float value)
    {
        float _minPasThreshold = 0.25f;

        if (!_isBuilding)
        {
            _minPasThreshold = 0.1f;
        }

        float _toReturn, _current;

        float _breakingPoint = max * 0.75f;
        float _minThreshold = max * _minPasThreshold;

        _toReturn = 1;

        _current = Mathf.Abs(value);
        if (_current < _minThreshold)
        {
            _toReturn = _minPasThreshold;
        }
        else if (_current < _breakingPoint)
        {
            _toReturn = _current / _breakingPoint;
        }

        return _toReturn;
    }

    Vector3 ClampTorsoCorrection(CubeLeg cube)
    {
        if (_isBuilding)
        {
            return ClampTorsoCorrectionBuilding(cube);
        }
        return ClampTorsoCorrectionNormal(cube);
    }

    /// <summary>
    /// For a locked leg, springs back toward the offset stored at lock time, normalised by
    /// validLegRadius and scaled by gearbox. The right-axis offset is held in
    /// _forwardNormalisedDistance, and the forward-axis offset minus footOffsetToLegBase in
    /// _strafeNormalisedDistance.
    /// </summary>
    Vector3 ClampTorsoCorrectionBuilding(CubeLeg cube)
    {
        Vector3 result = Vector3.zero;

        if (cube.legData.IsLocked)
        {
            float _forwardRelativeDistance = Vector3.Dot(cube.right, cube.legData.lastPosition - cube.position);
            float _forwardNormalisedDistance = _forwardRelativeDistance / cube.validLegRadius;

            float _strafeRelativeDistance = Vector3.Dot(cube.forward, cube.legData.lastPosition - cube.position) - cube.footOffsetToLegBase;
            float _strafeNormalisedDistance = _strafeRelativeDistance / cube.validLegRadius;

            result = (cube.right * _forwardNormalisedDistance + cube.forward * _strafeNormalisedDistance) * cube.movement.gearbox * cube.diminishingReturns.diminishingReturnsValue;
            Debug.DrawRay(cube.forcePoint, result * 0.001f, Color.grey);
        }

        return result;
    }

    /// <summary>
    /// For a locked leg, holds the body near the anchor stored in legData.velocity, measured along
    /// the camera target's right and forward and normalised by validLegRadius.
    /// </summary>
    Vector3 ClampTorsoCorrectionNormal(CubeLeg cube)
    {
        float _forwardNormalisedDistance, _strafeNormalisedDistance;

        Vector3 result = Vector3.zero;

        if (cube.legData.IsLocked)
        {
            Vector3 forwardDirection = _cameraAngleTracker.GetTargetForward();
            Vector3 strafeDirection = _cameraAngleTracker.GetTargetRight();

            // Runs before the anchor check, so a locked leg removes velocity even on frames when
            // it re-anchors.
            CalculateSprag(cube);

            float _forwardRelativeDistance = Vector3.Dot(strafeDirection, cube.legData.velocity - _rBody.position);
            float _strafeRelativeDistance = Vector3.Dot(forwardDirection, cube.legData.velocity - _rBody.position);

            _forwardNormalisedDistance = _forwardRelativeDistance / cube.validLegRadius;
            _strafeNormalisedDistance = _strafeRelativeDistance / cube.validLegRadius;

            // Drift beyond one leg radius on either axis moves the anchor to the current body
            // position and gives no force this frame, so the anchor trails a body that keeps
            // moving.
            if (Mathf.Abs(_forwardNormalisedDistance) > 1
                || Mathf.Abs(_strafeNormalisedDistance) > 1)
			{
                cube.legData.velocity = _rBody.position;

                return result;
            } 

            // Squaring softens small offsets: half a radius gives 0.25 of grindStrength.
            if (Mathf.Abs(_forwardRelativeDistance) < cube.validLegRadius)
            {
                _forwardNormalisedDistance *= _forwardNormalisedDistance;
            }

            if (Mathf.Abs(_strafeRelativeDistance) < cube.validLegRadius)
            {
                _strafeNormalisedDistance *= _strafeNormalisedDistance;
            }

            result = (strafeDirection * _forwardNormalisedDistance + forwardDirection * _strafeNormalisedDistance) * cube.movement.grindStrength * cube.diminishingReturns.diminishingReturnsValue;
            Debug.DrawRay(cube.forcePoint, result * 0.001f, Color.grey);
        }

        return result;
    }

    /// <summary>
    /// Removes stoppedVelocityScale of the body velocity's components along the camera target's
    /// right and forward as an instant velocity change, scaled by diminishing returns. It runs once
    /// per locked leg each frame.
    /// </summary>
    void CalculateSprag(CubeLeg cube)
    {
        Vector3 _caughtForce;
        Vector3 forwardDirection = _cameraAngleTracker.GetTargetForward();
        Vector3 strafeDirection = _cameraAngleTracker.GetTargetRight();
        
        Vector3 rbVelocity = _rBody.velocity;

        float _forwardVelocity = Vector3.Dot(strafeDirection, rbVelocity);
        float _strafeVelocity = Vector3.Dot(forwardDirection, rbVelocity);

        _caughtForce = strafeDirection * _forwardVelocity + forwardDirection * _strafeVelocity;
        _caughtForce *= -cube.stoppedVelocityScale;

		_rBody.AddForce(_caughtForce * cube.diminishingReturns.diminishingReturnsValue, ForceMode.VelocityChange);
    }

    Vector3 CalculateSpeedDamping(CubeLeg cube)
    {
        float speed = _rBody.velocity.magnitude;
        Vector3 direction = _rBody.velocity.normalized;

        Vector3 result = Vector3.zero;

        result += DampSpeed(cube, speed, direction);
        // The second term treats legData.Duration as a speed along the foot target's direction and
        // counts half.
        result += DampSpeed(cube, cube.legData.Duration, cube.legData.targetPosition.normalized) * 0.5f;

        return result;
    }

    /// <summary>
    /// Only held legs above maxStutter brake. Strength ramps linearly to full at maxStutterSpeed,
    /// or is full at once if maxStutterSpeed is not above maxStutter: min 1, max 3 and speed 2 give
    /// half brakingForce.
    /// </summary>
    Vector3 DampSpeed(CubeLeg cube, float speed, Vector3 direction)
    {
        Vector3 result = Vector3.zero;

        float _minSpeed = cube.movement.maxStutter;

        if (cube.legData.IsHeld() && speed > _minSpeed)
        {
            float _maxSpeed = cube.movement.maxStutterSpeed;
            float _scale = 1;

            if (_maxSpeed > _minSpeed)
            {
                _scale = Mathf.Clamp01((speed - _minSpeed) / (_maxSpeed - _minSpeed));
            }

            result = -1 * direction * cube.movement.brakingForce * _scale;

            Debug.DrawRay(cube.forcePoint, result * 0.001f, Color.red);
        }

        return result;
    }

    /// <summary>
    /// While a leg is unlocked and not transferring weight, adds a force along swaggerDirection
    /// rotated by the leg's T, scaled by swagger.
    /// </summary>
    Vector3 UpdateSwaggerForce(CubeLeg cube)
    {
        Vector3 _torqueForce = Vector3.zero;

        if (!cube.legData.IsLocked
        && !cube.legGraphics.isTransferringWeight)
		{
            _torqueForce = cube.T.rotation * cube.swaggerDirection.normalized * cube.movement.swagger * cube.diminishingReturns.diminishingReturnsValue;

            Debug.DrawRay(cube.forcePoint, _torqueForce * 0.001f, new Color(1, 0.5f, 0));
        }

        return _torqueForce;
    }
    #endregion

    #region Jump
    /// <summary>
    /// With no leg flipped, a pending request launches only if every leg has held long enough. With
    /// any leg flipped and not paused, the cooldown runs and then unflips every leg.
    /// </summary>
    void FreeEmMove(float dt)
    {
        int i;
        int _numberOfLegsLocked = 0;
        bool _lockable = true;

        for (i = 0; i < legs.Count; i++)
        {
            _numberOfLegsLocked += legs[i].legData.IsFlipped == true ? 1 : 0;

            _lockable &= legs[i].legData.HasHeldLongEnough();
        }

        if (_numberOfLegsLocked == 0)
        {
            if (_jumpRequested && _lockable)
            {
                _jumpRequested = false;

                // The pause freezes the cooldown until up input is released in UpdateJumpRequest.
                isPaused = true;

                ActivateJump();

                {
                    float _totalPowerWeight = 0;

                    for (i = 0; i < legs.Count; ++i)
                    {
                        _totalPowerWeight += legs[i].movement.jumpHeight;
                    }

                    float _averagePower = _totalPowerWeight / legs.Count;

                    // Launch speed sqrt(2 g h) from the average jumpHeight: an average of 2 with
                    // gravity 9.81 gives about 6.26, applied along body up as a velocity change
                    // regardless of mass. legs.Count is nonzero because UpdateLegTargets returns
                    // early on empty.
                    float _magnitude = Mathf.Sqrt(2 * _averagePower * Physics.gravity.magnitude);
                    _rBody.AddForce(_rBody.transform.up * _magnitude, ForceMode.VelocityChange);
                }
            }
        }
        else if (isPaused == false)
        {
            _jumpTimer -= dt;

            if (_jumpTimer <= 0)
            {
                for (i = 0; i < legs.Count; ++i)
                {
                    legs[i].legData.IsFlipped = false;
                }
            }
        }
    }

    /// <summary>
    /// Resets the cooldown and flips every leg, switching off their forces until FreeEmMove unflips
    /// them.
    /// </summary>
    void ActivateJump()
    {
        _jumpTimer = _jumpCooldown;

        for (int i = 0; i < legs.Count; ++i)
        {
            legs[i].legData.IsFlipped = true;
        }
    }
    #endregion

    #region Self Righting
    /// <summary>
    /// While no leg is held, torques pitch and roll toward level at full strength for
    /// _selfCorrectorDelay, then fades over the warmup span; after that nothing happens until a leg
    /// holds again.
    /// </summary>
    void UpdateSelfRighting(float dt)
    {
        bool _lockable = false;

        for (int i = 0; i < legs.Count; i++)
        {
            _lockable |= legs[i].legData.IsHeld();
        }

        if (!_lockable && _rBody != null)
        {
            float _selfRighingTimer = Time.realtimeSinceStartup - _selfCorrectorTimerBase;

            if (_selfRighingTimer < _selfCorrectorDelay + _selfCorrectorWarmupDuration)
            {
                Vector3 force = Vector3.zero;

                Vector3 dRotation = _rBody.transform.localRotation.eulerAngles;

                // Yaw is ignored, and pitch and roll are wrapped so that 350 becomes -10.
                dRotation.y = 0;

                if (dRotation.x > 180)
                    dRotation.x -= 360;

                if (dRotation.z > 180)
                    dRotation.z -= 360;

                // Local angular velocity in degrees per second, matching the Euler tilt units.
                Vector3 aVelocity = Quaternion.Inverse(_rBody.transform.rotation) * (_rBody.angularVelocity * Mathf.Rad2Deg);

                aVelocity.y = 0;

                Vector3 dropOffDirection = -dRotation;

                Vector3 _correctionScale = Vector3.zero;

                float value = _selfCorrectorForce;

                if (_selfRighingTimer > _selfCorrectorDelay)
                {
                    // At t = 1.5 with these defaults, value = 90 * (1 - 0.5) = 45. The branch
                    // requires t below delay plus warmup, so value stays above zero and the
                    // division below is defined.
                    value *= 1 - Mathf.Clamp01((_selfRighingTimer - _selfCorrectorDelay) / _selfCorrectorWarmupDuration);
                }

                // Spin weighting grows as strength fades: 60/90 is about 0.67 at full strength,
                // and 60/45 about 1.33 at half.
                float _correctionRequiredScale = _selfCorrectorDampeningCoefficient / value;

                Vector3 counterForce = aVelocity;

                for (int i = 0; i < 3; i++)
                {
                    if (i != 1)
                    {
                        _correctionScale[i] = _correctionRequiredScale;

                        counterForce[i] *= _correctionScale[i];

                        // Brakes rotation when weighted spin exceeds the remaining tilt, otherwise
                        // pushes toward level. With tilt 20, spin 10 and scale 0.67, 6.7 < 20, so
                        // force = -value * dt.
                        if (Mathf.Abs(counterForce[i]) > Mathf.Abs(dropOffDirection[i]))
                        {
                            force[i] = -value * dt * Mathf.Sign(counterForce[i]);
                        }
                        else
                        {
                            force[i] = value * dt * Mathf.Sign(dropOffDirection[i]);
                        }
                    }
                }

                // The step is in degrees, converted to radians and applied as a local angular
                // velocity change.
                _rBody.AddRelativeTorque(force * Mathf.Deg2Rad, ForceMode.VelocityChange);

                Debug.DrawLine(_rBody.worldCenterOfMass, _rBody.worldCenterOfMass + _rBody.transform.up, Color.blue);

                Debug.DrawRay(_rBody.worldCenterOfMass + _rBody.transform.up, force, Color.blue);
            }
        }
        else
		{
            // Any held leg restarts the self-righting clock.
            _selfCorrectorTimerBase = Time.realtimeSinceStartup;
        }
    }
    #endregion

    void CheckWeightChanged()
    {
        // Rounding ignores fractional changes: 100.4 against 100.0 does nothing, but 100.6
        // triggers a recompute.
        if (Mathf.RoundToInt(_rBody.mass) != Mathf.RoundToInt(_totalWeight))
            OnWeightChanged();
    }

    /// <summary>
    /// Splits body mass evenly across the legs, divides each share by the leg's diminishing-returns
    /// scale for the current count, and stores the result as legData.Speed.
    /// </summary>
    void OnWeightChanged()
    {
        if (_rBody != null)
        {
            _totalWeight = _rBody.mass;

            // With no legs this float division is not finite, but the loop below then does not
            // run.
            float _singleFootWeight = _totalWeight / legs.Count;

            for (int i = 0; i < legs.Count; i++)
            {
                CubeLeg cube = legs[i];

                cube.legData.Speed = _singleFootWeight / cube.diminishingReturns.CalculateDiminishingReturnsScale(legs.Count);
            }
        }
    }
}
