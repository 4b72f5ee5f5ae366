/*
 * Drives rotor-based movement for the machine owned by the local player. Locally owned blades go
 * into a hovering list if they face up or down, and into a horizontal list otherwise; the machine
 * node supplies the rigidbody, input and per-machine state components. Each frame, Tick turns
 * control input into input flags, a power value and tilt targets. Each physics step, PhysicsTick
 * sums hover, drift, turning, levelling and drag contributions into three accumulator fields and
 * applies them together, while horizontal blades push the rigidbody directly. Blade statistics are
 * re-averaged whenever the machine's cacheUpdateComponent flag is set, and layout geometry is
 * refreshed whenever a countdown timer, reset to 1, runs out.
 */
using System;
using UnityEngine;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Movement.Rotors;

/// <summary>
/// Holds a single machine ID, so it steers one machine: the last machine node added whose owner
/// component reports it as owned by the local player.
/// </summary>
sealed class RotorMachineEngine : INodesEngine, IQueryableNodeEngine, ITickable, IPhysicallyTickable
{
    /// <summary>
    /// The integer values double as indices into each blade's diminishingReturnsValue array: index
    /// 0 scales maxCarryMass, index 1 scales horizontal thrust, and index 2 scales rotor and
    /// zero-tilt radii.
    /// </summary>
    enum BladeGroup
    {
        CarryingMass = 0,
        HorizontalThrust = 1,
        TiltRadius = 2
    }

    /// <summary>
    /// Limits forces and speeds by height through ClampToCeiling and GetCeilingStoppingSpeed; the
    /// heights passed in are world y values scaled by the averaged ceiling height modifier.
    /// </summary>
    [Inject] internal CeilingInfo RotorMathService { private get { return _rotorMathService; } set { _rotorMathService = value; } }

    /// <summary>
    /// Supplies camera-control state, relative yaw and camera pitch, which change turning,
    /// strafing, tilt scaling and the levelling target.
    /// </summary>
    [Inject] internal CameraAngleTracker LocalPlayerContext { private get { return _localPlayerContext; } set { _localPlayerContext = value; } }

    /// <summary>
    /// Used to look up machine nodes by machineId and blade nodes by ID; lookups that fail are
    /// skipped silently.
    /// </summary>
    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(RotorBladeNode), typeof(MachineRotorNode) };
    }

    /// <summary>
    /// Blades are only tracked for the local player's machine. Adding one marks the machine's cache
    /// dirty, so averages are rebuilt on the next Tick or PhysicsTick.
    /// </summary>
    public void Add(INode obj)
    {
        if (obj is RotorBladeNode)
        {
            RotorBladeNode rotorBladeNode = (RotorBladeNode)((object)obj);
            if (!rotorBladeNode.ownerComponent.ownedByMe) return;
            RotorData data = rotorBladeNode.rotorDataComponent.rotorData;
            // Up and Down facing blades give lift and levelling; any other facing is treated as
            // horizontal thrust in DoHorizontalPhysics.
            data.hoveringRotor = (data.facingDirection == CubeFace.Up || data.facingDirection == CubeFace.Down);
            if (data.hoveringRotor)
                _hoveringRotors.Add(rotorBladeNode);
            else
                _horizontalRotors.Add(rotorBladeNode);
            // From now on, destruction and reattachment of this blade move it out of and back into
            // the lists through OnMovementPartDestroyed.
            rotorBladeNode.partDestroyedComponent.movementPartDestroyed.subscribers += OnMovementPartDestroyed;

            MachineRotorNode machineNode;
            // If the machine node is not in the database yet, no dirty flag is set here.
            if (_nodesDB.QueryNode(rotorBladeNode.ownerComponent.machineId, out machineNode))
            {
                machineNode.cacheUpdateComponent.updateRequired = true;
            }
        }
        else if (obj is MachineRotorNode)
        {
            MachineRotorNode machineRotorNode = (MachineRotorNode)((object)obj);
            // Non-owned machine nodes leave _machineID unchanged, but gravity is still re-read
            // below for every machine node added.
            if (machineRotorNode.ownerComponent.ownedByMe)
                _machineID = machineRotorNode.ID;
            SetGravityVector();
        }
    }

    /// <summary>
    /// Removes the blade from both lists, so the caller need not know which list held it, and stops
    /// listening for its destroyed events.
    /// </summary>
    public void Remove(INode obj)
    {
        if (obj is RotorBladeNode)
        {
            RotorBladeNode rotorBladeNode = (RotorBladeNode)((object)obj);
            if (!rotorBladeNode.ownerComponent.ownedByMe) return;
            _hoveringRotors.UnorderredRemove(rotorBladeNode);
            _horizontalRotors.UnorderredRemove(rotorBladeNode);
            rotorBladeNode.partDestroyedComponent.movementPartDestroyed.subscribers -= OnMovementPartDestroyed;
        }
    }

    /// <summary>
    /// Per-frame input step. UpdateInputs must run first, because DoInputVisuals and DoInputVectors
    /// read the input component it writes.
    /// </summary>
    void ITickable.Tick(float dt)
    {
        MachineRotorNode machineNode;
        if (_nodesDB.QueryNode(_machineID, out machineNode))
        {
            // Returns early when there is no rigidbody or no tracked blade, which leaves the input
            // flags and tilt targets as they were.
            if (machineNode.rigidbodyComponent.rb == null) return;
            if (_hoveringRotors.Count == 0 && _horizontalRotors.Count == 0) return;

            UpdateInputs(machineNode);
            DoInputVisuals(machineNode);
            if (machineNode.cacheUpdateComponent.updateRequired)
            {
                UpdateCache(machineNode);
            }
            DoInputVectors(machineNode);
        }
    }

    /// <summary>
    /// Physics step. The timer and the grounded state advance even while functionals are disabled;
    /// forces are computed and applied only while they are enabled.
    /// </summary>
    void IPhysicallyTickable.PhysicsTick(float dt)
    {
        MachineRotorNode machineNode;

        if (_nodesDB.QueryNode(_machineID, out machineNode))
        {
            Rigidbody rb = machineNode.rigidbodyComponent.rb;
            if (rb == null) return;

            UpdateTimer(machineNode, dt);
            if (machineNode.cacheUpdateComponent.updateRequired)
            {
                UpdateCache(machineNode);
            }
            UpdateGroundedVariable(machineNode);
            // The accumulators are cleared before the Do* methods add to them; otherwise forces
            // from earlier steps would be applied again.
            _appliedHoverForce = Vector3.zero;
            _appliedTorque = Vector3.zero;
            _appliedDragForce = Vector3.zero;
            if (machineNode.functionalsEnabledComponent.isEnabled)
            {
                if (_hoveringRotors.Count > 0)
                    DoHoveringPhysics(machineNode, dt);
                if (_horizontalRotors.Count > 0)
                    DoHorizontalPhysics(machineNode, dt);
                DoDrag(machineNode);
                // Hover force acts at the world centre of mass plus the rotated force offset, so a
                // lopsided layout produces torque. For example, a local offset of (1,0,0) on an
                // unrotated machine pushes 1 unit along world x from the centre of mass.
                Vector3 forcePosition = rb.worldCenterOfMass + rb.transform.rotation * machineNode.forceOffsetComponent.localForceOffset;
                rb.AddForceAtPosition(_appliedHoverForce, forcePosition);
                // Drag goes through AddForce at the centre of mass, and torque is applied
                // separately, so neither is affected by the force offset.
                rb.AddForce(_appliedDragForce);
                rb.AddTorque(_appliedTorque);
            }
        }
    }

    /// <summary>
    /// Converts the control wrapper into six booleans. While functionals are disabled all six are
    /// false, so later steps see no input.
    /// </summary>
    void UpdateInputs(MachineRotorNode machineNode)
    {
        IRotorInputComponent inputComponent = machineNode.inputComponent;
        IMachineControl inputWrapper = machineNode.inputWrapperComponent.inputWrapper;
        if (machineNode.functionalsEnabledComponent.isEnabled)
        {
            // Rise and lower are set only when exactly one is pressed; pressing both clears both.
            if (inputWrapper.moveUpwards != inputWrapper.moveDown)
            {
                inputComponent.inputRise = inputWrapper.moveUpwards;
                inputComponent.inputLower = inputWrapper.moveDown;
            }
            else
            {
                inputComponent.inputRise = inputComponent.inputLower = false;
            }
            // A dead zone of 0.01 keeps small axis noise from counting as input; an axis value of
            // 0.005 sets neither direction.
            inputComponent.inputRight = inputWrapper.horizontalAxis > 0.01f;
            inputComponent.inputLeft = inputWrapper.horizontalAxis < -0.01f;
            inputComponent.inputForward = inputWrapper.forwardAxis > 0.01f;
            inputComponent.inputBack = inputWrapper.forwardAxis < -0.01f;
        }
        else
        {
            inputComponent.inputRise = false;
            inputComponent.inputLower = false;
            inputComponent.inputRight = false;
            inputComponent.inputLeft = false;
            inputComponent.inputForward = false;
            inputComponent.inputBack = false;
        }
    }

    /// <summary>
    /// Power is the fraction of axes (vertical, lateral, forward) with exactly one direction
    /// active. For example, rise plus forward gives 2 × 0.333333 ≈ 0.67.
    /// </summary>
    void DoInputVisuals(MachineRotorNode machineNode)
    {
        IRotorInputComponent inputComponent = machineNode.inputComponent;
        float power = 0;
        if (inputComponent.inputRise != inputComponent.inputLower)
            power++;
        if (inputComponent.inputRight != inputComponent.inputLeft)
            power++;
        if (inputComponent.inputForward != inputComponent.inputBack)
            power++;
        power *= 0.333333f;
        machineNode.powerValueComponent.power = power;

        machineNode.audioLiftingLoweringComponent.lifting = inputComponent.inputRise;
        machineNode.audioLiftingLoweringComponent.lowering = inputComponent.inputLower;
    }

    /// <summary>
    /// Counts down by the physics dt. Once the timer reaches zero or below, the hover geometry and
    /// blade force positions are recomputed and the timer is reset to 1; any overshoot below zero
    /// is discarded.
    /// </summary>
    void UpdateTimer(MachineRotorNode machineNode, float dt)
    {
        ITimerComponent timerComponent = machineNode.timerComponent;
        timerComponent.timer -= dt;
        if (timerComponent.timer <= 0)
        {
            UpdateHoverLines(machineNode);
            UpdateIndividualBladeForcePositions(machineNode);
            timerComponent.timer = 1;
        }
    }

    /// <summary>
    /// Caches Physics.gravity; later changes to global gravity are only picked up when another
    /// machine node is added.
    /// </summary>
    void SetGravityVector()
    {
        _worldGravity = Physics.gravity;
    }

    /// <summary>
    /// Marks the machine as grounded when the previous step was descending, this one is not, and
    /// lower is held, meaning downward motion stopped while pushing down. Any other movement input
    /// clears the flag; otherwise it keeps its value.
    /// </summary>
    void UpdateGroundedVariable(MachineRotorNode machineNode)
    {
        IRotorsGroundedComponent groundedComponent = machineNode.groundedComponent;
        IRotorInputComponent inputComponent = machineNode.inputComponent;
        bool descendingForces;
        Vector3 pos = machineNode.rigidbodyComponent.rb.position;
        float heightChange = pos.y - groundedComponent.prevPosition.y;
        // A height change of exactly zero counts as not descending, so coming to rest while
        // holding lower sets grounded.
        descendingForces = heightChange < 0;
        if (groundedComponent.prevDescending && !descendingForces && inputComponent.inputLower)
        {
            groundedComponent.grounded = true;
        }
        else if (inputComponent.inputRise || inputComponent.inputRight || inputComponent.inputLeft || inputComponent.inputForward || inputComponent.inputBack)
        {
            groundedComponent.grounded = false;
        }
        groundedComponent.prevDescending = descendingForces;
        groundedComponent.prevPosition = pos;
    }

    /// <summary>
    /// Builds the local tilt target from input; it is reset every frame, so releasing input removes
    /// the movement tilt.
    /// </summary>
    void DoInputVectors(MachineRotorNode machineNode)
    {
        IRotorInputComponent inputComponent = machineNode.inputComponent;
        Vector3 localTiltVector = Vector3.zero;
        Vector3 localAngularInputVector = Vector3.zero;
        bool horizontalInput = false;
        bool horizontalAngularInput = false;
        bool hasOneHoveringRotor = _hoveringRotors.Count == 1;
        bool hasAnyHoveringRotor = _hoveringRotors.Count > 0;
        if (inputComponent.inputForward)
        {
            // Forward and back tilt about local x. Opposite inputs cancel, and the normalized zero
            // vector contributes nothing.
            localTiltVector += Vector3.right;
            horizontalInput = true;
        }
        if (inputComponent.inputBack)
        {
            localTiltVector += Vector3.left;
            horizontalInput = true;
        }
        // Left and right tilt the single-rotor machine about z, and with any hovering rotor they
        // also add a bank about z. With one rotor, forward plus right gives (1,0,-1) normalized,
        // about (0.71,0,-0.71) times avgMovementTilt, plus (0,0,-1) times avgBankTilt.
        if (hasOneHoveringRotor)
        {
            if (inputComponent.inputRight)
            {
                localTiltVector += Vector3.back;
                horizontalInput = true;
            }
            if (inputComponent.inputLeft)
            {
                localTiltVector += Vector3.forward;
                horizontalInput = true;
            }
        }
        if (hasAnyHoveringRotor)
        {
            if (inputComponent.inputRight)
            {
                localAngularInputVector += Vector3.back;
                horizontalAngularInput = true;
            }
            if (inputComponent.inputLeft)
            {
                localAngularInputVector += Vector3.forward;
                horizontalAngularInput = true;
            }
        }
        IMachineTiltComponent machineTiltComponent = machineNode.machineTiltComponent;
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;

        // Tilt direction
        machineTiltComponent.localMovementTilt = Vector3.zero;
        if (horizontalInput)
        {
            machineTiltComponent.localMovementTilt += localTiltVector.normalized * averageValuesComponent.avgMovementTilt;
        }
        if (horizontalAngularInput)
        {
            machineTiltComponent.localMovementTilt += localAngularInputVector.normalized * averageValuesComponent.avgBankTilt;
        }
    }

    /// <summary>
    /// Order matters: tilt target, then height, then the mass values that later force steps
    /// multiply by, then blade velocities, which DoHorizontalPhysics reads afterwards through
    /// DoSecondaryInput.
    /// </summary>
    void DoHoveringPhysics(MachineRotorNode machineNode, float dt)
    {
        if (_hoveringRotors.Count > 0)
        {
            DoHorizontalSubGridInputHover(machineNode);

            // This scaled height is what the ceiling clamps in UpdateVerticalVelocity,
            // DoDriftForce and DoLevelling compare against.
            machineNode.robotHeightComponent.robotHeight = machineNode.rigidbodyComponent.rb.position.y * machineNode.averageMovementValuesComponent.avgCeilingHeightModifier;

            DoHoverForce(machineNode);

            UpdateIndividualBladeVelocities(machineNode, dt);

            UpdateVerticalVelocity(machineNode);

            DoHoverDriftForce(machineNode);

            DoDriftForce(machineNode);

            UpdateForwardVelocity(machineNode, dt);

            DoLevelling(machineNode, dt);
        }
    }

    /// <summary>
    /// Sets the tilt that DoLevelling steers toward: movement tilt plus balance tilt, with the
    /// balance part used only while airborne.
    /// </summary>
    void DoHorizontalSubGridInputHover(MachineRotorNode machineNode)
    {
        IMachineTiltComponent tiltComponent = machineNode.machineTiltComponent;
        float tiltScale = 1f;
        // In camera control of the own machine, the x component of both tilts is halved; for
        // example, a movement tilt of (0.2,0,0.1) becomes (0.1,0,0.1).
        if (LocalPlayerContext.IsCameraControlActive() && machineNode.ownerComponent.ownedByMe)
        {
            tiltScale = 0.5f;
        }
        Vector3 localMovementTilt = tiltComponent.localMovementTilt;
        localMovementTilt.x *= tiltScale;
        tiltComponent.targetLocalTilt = localMovementTilt;
        if (machineNode.groundedComponent.grounded == false)
        {
            Vector3 localBalanceTilt = tiltComponent.localBalanceTilt;
            localBalanceTilt.x *= tiltScale;
            tiltComponent.targetLocalTilt += localBalanceTilt;
        }
    }

    /// <summary>
    /// Reduces effective lifting mass as the machine tilts away from vertical in either direction.
    /// Up to avgFullHoverAngle the full mass is used; past avgMinHoverAngle it is scaled by
    /// avgMinHoverRatio; in between the scale is interpolated.
    /// </summary>
    void DoHoverForce(MachineRotorNode machineNode)
    {
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;

        // dot between machine up and world up
        float dot = Vector3.Dot(machineNode.rigidbodyComponent.rb.transform.up, Vector3.up);

        // angle between machine up and world up, in radians
        float anglePart = Mathf.Acos(dot);

        // when tilted beyond 90 degrees, measure the angle from world down instead
        if(anglePart > (Mathf.PI*0.5f))
        {
            // Folds upside-down orientations onto the upright range. An angle of 2.8 rad becomes
            // about 0.34 rad, so an inverted machine counts as almost level.
            anglePart = Mathf.Abs(Mathf.PI - anglePart);
        }

        // more tilt = less lifting mass
        float hoverDamp = 1f;

        if(anglePart > averageValuesComponent.avgFullHoverAngle)
        {
            hoverDamp = averageValuesComponent.avgMinHoverRatio;

            if (anglePart > averageValuesComponent.avgFullHoverAngle && anglePart < averageValuesComponent.avgMinHoverAngle)
            {
                // Example: full angle 0.5, minimum angle 1.0, ratio 0.2 and tilt 0.75 give t =
                // 0.5, so hoverDamp = Lerp(1, 0.2, 0.5) = 0.6.
                float t = (anglePart-averageValuesComponent.avgFullHoverAngle) / (averageValuesComponent.avgMinHoverAngle - averageValuesComponent.avgFullHoverAngle);
                hoverDamp = Mathf.Lerp(1f, averageValuesComponent.avgMinHoverRatio, t);
            }
        }

        // Caps the supported mass at the summed carrying capacity, so a machine heavier than its
        // rotors can carry gets lift for the capped mass only.
        machineNode.massComponent.mass = Mathf.Min(averageValuesComponent.maxCarryingMass, machineNode.rigidbodyComponent.rb.mass);
        machineNode.massComponent.modifiedMass = hoverDamp * machineNode.massComponent.mass;
    }

    /// <summary>
    /// Refreshes the cached local centre of mass, then finite-differences positions for every
    /// tracked blade, horizontal ones included.
    /// </summary>
    void UpdateIndividualBladeVelocities(MachineRotorNode machineNode, float dt)
    {
        machineNode.localCOMComponent.localCOM = machineNode.rigidbodyComponent.rb.centerOfMass;
        for (int i = 0; i < _hoveringRotors.Count; i++)
        {
            ProcessHoverLinesHover(dt, _hoveringRotors[i]);
        }
        for (int i = 0; i < _horizontalRotors.Count; i++)
        {
            ProcessHoverLinesHover(dt, _horizontalRotors[i]);
        }
    }

    /// <summary>
    /// Velocity is the displacement since the previous call divided by deltaTime, which must be
    /// positive. The first call differences against whatever prevLocalPos and prevWorldPos already
    /// held.
    /// </summary>
    void ProcessHoverLinesHover(float deltaTime, RotorBladeNode node)
    {
        Vector3 position = node.transformComponent.T.position;
        Vector3 localSpacePosition = node.transformComponent.T.localPosition;

        RotorData data = node.rotorDataComponent.rotorData;
        data.localVel = (localSpacePosition - data.prevLocalPos) / deltaTime;
        data.prevLocalPos = localSpacePosition;
        data.worldVel = (position - data.prevWorldPos) / deltaTime;
        data.prevWorldPos = position;
    }

    /// <summary>
    /// Each horizontal blade thrusts along its own up axis. The direction comes from input matching
    /// its facing or, failing that, from DoSecondaryInput. The force goes straight onto the
    /// rigidbody at the blade's position, bypassing the accumulators and the force offset.
    /// </summary>
    void DoHorizontalPhysics(MachineRotorNode machineNode, float dt)
    {
        // Horizontal vent input
        Rigidbody rb = machineNode.rigidbodyComponent.rb;
        Vector3 velocity = rb.velocity;
        for (int i = 0; i < _horizontalRotors.Count; i++)
        {
            RotorBladeNode node = _horizontalRotors[i];
            RotorData data = node.rotorDataComponent.rotorData;
            Vector3 liftVec;

            Vector3 localUpVector = node.transformComponent.T.up;
            float powerMultiplier = 1;
            bool performedInput = DoPrimaryInput(machineNode, data.facingDirection, out powerMultiplier);
            bool performedSecondaryInput = false;
            if (!performedInput)
            {
                performedSecondaryInput = DoSecondaryInput(rb, node, localUpVector, out powerMultiplier);
            }
            if (performedInput || performedSecondaryInput)
            {
                // Holds the blade's world position, used both as the point where force is applied
                // and as the height for the ceiling clamp.
                Vector3 localSpaceBoundMin = node.transformComponent.T.position;
                // The machine's speed along the thrust direction, clamped to 0..maxVelocity;
                // moving against the thrust gives 0, and a speed of 3 with a limit of 10 gives 3.
                float perpForce = Mathf.Clamp(Vector3.Dot(velocity, localUpVector * powerMultiplier), 0, node.maxVelocityComponent.maxVelocity);
                float forceRationalization = CurveUtility.Normalize(perpForce, node.maxVelocityComponent.maxVelocity, InterpollationCurve.SharpInverseSquare);
                // Thrust is the signed up vector scaled by the blade's force magnitude, the curve
                // factor and the diminishing-returns value at index 1 (HorizontalThrust).
                liftVec = localUpVector * powerMultiplier * node.forceMagnitudeComponent.forceMagnitude * forceRationalization * node.diminishingReturnsValueComponent.diminishingReturnsValue[1];

                liftVec = RotorMathService.ClampToCeiling(liftVec, localSpaceBoundMin.y * machineNode.averageMovementValuesComponent.avgCeilingHeightModifier);

                machineNode.rigidbodyComponent.rb.AddForceAtPosition(liftVec, localSpaceBoundMin);
            }
        }
    }

    /// <summary>
    /// Handles one blade's destroyed flag changing: a destroyed blade leaves the lists, and a
    /// restored one is re-sorted by facing. Either way the machine cache is marked dirty so
    /// averages reflect the new blade set.
    /// </summary>
    void OnMovementPartDestroyed(IMovementPartDestroyedComponent partDestroyedComponent, int bladeID)
    {
        RotorBladeNode node;
        if (_nodesDB.QueryNode(bladeID, out node))
        {
            if (partDestroyedComponent.destroyed)
                HandleRemoveForEngine(node);
            else
                HandleReattachedRotor(node);

            MachineRotorNode machineNode;
            if (_nodesDB.QueryNode(node.ownerComponent.machineId, out machineNode))
            {
                machineNode.cacheUpdateComponent.updateRequired = true;
            }
        }
    }

    /// <summary>
    /// Uses the same facing test as Add, so a reattached blade returns to the list it would have
    /// joined originally.
    /// </summary>
    void HandleReattachedRotor(RotorBladeNode rotorBladeNode)
    {
        RotorData data = rotorBladeNode.rotorDataComponent.rotorData;
        data.hoveringRotor = (data.facingDirection == CubeFace.Up || data.facingDirection == CubeFace.Down);
        if (data.hoveringRotor)
            _hoveringRotors.Add(rotorBladeNode);
        else
            _horizontalRotors.Add(rotorBladeNode);
    }

    void HandleRemoveForEngine(RotorBladeNode rotorBladeNode)
    {
        _hoveringRotors.UnorderredRemove(rotorBladeNode);
        _horizontalRotors.UnorderredRemove(rotorBladeNode);
    }

    /// <summary>
    /// Clears the flag first, then requests diminishing-returns updates before DoAverageValues
    /// reads diminishingReturnsValue. Force positions come last because they depend on avgForcePos,
    /// the radii, avgTilt and avgDriveMaxSpeed computed by the averaging step.
    /// </summary>
    void UpdateCache(MachineRotorNode machineNode)
    {
        machineNode.cacheUpdateComponent.updateRequired = false;
        UpdateStatistics();
        DoAverageValues(machineNode);
        UpdateIndividualBladeForcePositions(machineNode);
    }

    /// <summary>
    /// Rebuilds every averaged value from scratch: each is zeroed, summed over hovering blades,
    /// then divided by their count. Angular values are also converted from degrees to radians. With
    /// no hovering blades these stay zero.
    /// </summary>
    void DoAverageValues(MachineRotorNode machineNode)
    {
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;
        int hoverRotors = _hoveringRotors.Count;
        int horizontalRotors = _horizontalRotors.Count;

        Vector3 localCenterOfMass = machineNode.rigidbodyComponent.rb.centerOfMass;
        machineNode.localCOMComponent.localCOM = localCenterOfMass;

        averageValuesComponent.avgCeilingHeightModifier = 0;
        averageValuesComponent.maxCarryingMass = 0;
        averageValuesComponent.avgMaxHeightChangeSpeed = 0;
        averageValuesComponent.avgHeightAcceleration = 0;
        averageValuesComponent.avgStrafeAcceleration = 0;
        averageValuesComponent.avgStrafeMaxSpeed = 0;
        averageValuesComponent.avgTurnAcceleration = 0;
        averageValuesComponent.avgTurnMaxRate = 0;
        averageValuesComponent.avgTurnTangentalAcceleration = 0;
        averageValuesComponent.avgTurnTangentalMaxSpeed = 0;
        averageValuesComponent.avgLevelAcceleration = 0;
        averageValuesComponent.avgLevelRate = 0;
        averageValuesComponent.avgDriftAcceleration = 0;
        averageValuesComponent.avgDriveMaxSpeed = 0;
        averageValuesComponent.avgDriftMaxSpeedAngle = 0;
        averageValuesComponent.avgRotorSize = 0;
        averageValuesComponent.avgZeroTiltSize = 0;
        averageValuesComponent.avgTilt = 0;
        averageValuesComponent.avgMovementTilt = 0;
        averageValuesComponent.avgBankTilt = 0;
        averageValuesComponent.avgFullHoverAngle = 0;
        averageValuesComponent.avgMinHoverAngle = 0;
        averageValuesComponent.avgMinHoverRatio = 0;
        averageValuesComponent.avgHoverRadiusSqr = 0;
        averageValuesComponent.avgForcePos = Vector3.zero;
        for (int i = 0; i < hoverRotors; i++)
        {
            RotorBladeNode b = _hoveringRotors[i];
            Vector3 localPos = b.transformComponent.T.localPosition;

            averageValuesComponent.avgCeilingHeightModifier += b.ceilingHeightModifierComponent.ceilingHeightModifier;
            // Summed, not averaged: carrying capacity grows with each hovering blade, scaled by
            // its diminishing-returns value at index 0.
            averageValuesComponent.maxCarryingMass += b.maxCarryMassComponent.maxCarryMass * b.diminishingReturnsValueComponent.diminishingReturnsValue[0];

            averageValuesComponent.avgMaxHeightChangeSpeed += b.heightChangeComponent.heightMaxChangeSpeed;
            averageValuesComponent.avgHeightAcceleration += b.heightChangeComponent.heightAcceleration;
            averageValuesComponent.avgStrafeAcceleration += b.strafeComponent.strafeAcceleration;
            averageValuesComponent.avgStrafeMaxSpeed += b.strafeComponent.strafeMaxSpeed;
            averageValuesComponent.avgTurnAcceleration += b.turningComponent.turnAcceleration;
            averageValuesComponent.avgTurnMaxRate += b.turningComponent.turnMaxRate;
            averageValuesComponent.avgTurnTangentalAcceleration += b.turningComponent.turnTangentalAcceleration;
            averageValuesComponent.avgTurnTangentalMaxSpeed += b.turningComponent.turnTangentalMaxSpeed;
            averageValuesComponent.avgLevelAcceleration += b.levelingComponent.levelAcceleration;
            averageValuesComponent.avgLevelRate += b.levelingComponent.levelMaxRate;
            averageValuesComponent.avgDriftAcceleration += b.driftComponent.driftAcceleration;
            averageValuesComponent.avgDriveMaxSpeed += b.driftComponent.driveMaxSpeed;
            averageValuesComponent.avgDriftMaxSpeedAngle += b.driftComponent.driftMaxSpeedAngle;
            averageValuesComponent.avgRotorSize += b.tiltComponent.rotorRadius * b.diminishingReturnsValueComponent.diminishingReturnsValue[2];
            averageValuesComponent.avgZeroTiltSize += b.tiltComponent.zeroTiltRadius * b.diminishingReturnsValueComponent.diminishingReturnsValue[2];
            averageValuesComponent.avgTilt += b.tiltComponent.tiltDegrees;
            averageValuesComponent.avgMovementTilt += b.tiltComponent.movementTilt;
            averageValuesComponent.avgBankTilt += b.tiltComponent.bankTilt;
            averageValuesComponent.avgFullHoverAngle += b.tiltComponent.fullHoverAngle;
            averageValuesComponent.avgMinHoverAngle += b.tiltComponent.minHoverAngle;
            averageValuesComponent.avgMinHoverRatio += b.tiltComponent.minHoverRatio;

            // Only the horizontal offset from the centre of mass counts. Each blade's squared
            // distance is floored at 1, so a blade 0.5 units out adds 1 rather than 0.25.
            Vector3 localSpaceDiff = localPos - machineNode.localCOMComponent.localCOM;
            localSpaceDiff.y = 0;
            averageValuesComponent.avgHoverRadiusSqr += Mathf.Max(localSpaceDiff.sqrMagnitude, 1);
            // Example: blades at local x = +2 and x = -1, centre of mass at the origin, scale 1:
            // avgForcePos becomes (0.5,0,0) once averaged and shifted back, and avgHoverRadiusSqr
            // becomes (4+1)/2 = 2.5.
            averageValuesComponent.avgForcePos += localSpaceDiff / b.forcePointScaleComponent.forcePointScale;
        }
        for (int i = 0; i < horizontalRotors; i++)
        {
            RotorBladeNode b = _horizontalRotors[i];
            // Horizontal blades count toward the ceiling modifier only, which is why it is divided
            // by the count of all blades below.
            averageValuesComponent.avgCeilingHeightModifier += b.ceilingHeightModifierComponent.ceilingHeightModifier;
        }
        if (hoverRotors > 0)
        {
            float t = 1f / (float)hoverRotors;
            averageValuesComponent.avgMaxHeightChangeSpeed *= t;
            averageValuesComponent.avgHeightAcceleration *= t;
            averageValuesComponent.avgStrafeAcceleration *= t;
            averageValuesComponent.avgStrafeMaxSpeed *= t;
            // Multiplying by t and Deg2Rad together both averages the value and converts it from
            // degrees to radians.
            averageValuesComponent.avgTurnAcceleration *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgTurnMaxRate *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgTurnTangentalAcceleration *= t;
            averageValuesComponent.avgTurnTangentalMaxSpeed *= t;
            averageValuesComponent.avgLevelAcceleration *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgLevelRate *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgDriftAcceleration *= t;
            averageValuesComponent.avgDriveMaxSpeed *= t;
            averageValuesComponent.avgDriftMaxSpeedAngle *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgTilt *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgMovementTilt *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgBankTilt *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgFullHoverAngle *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgMinHoverAngle *= t * Mathf.Deg2Rad;
            averageValuesComponent.avgMinHoverRatio *= t;
            averageValuesComponent.avgHoverRadiusSqr *= t;
            averageValuesComponent.avgForcePos *= t;
            // The averaged offset is relative to the centre of mass; adding it back gives a point
            // in the rigidbody's local space.
            averageValuesComponent.avgForcePos += machineNode.localCOMComponent.localCOM;
        }

        if (hoverRotors + horizontalRotors > 0)
        {
            float t = 1f / (float)(hoverRotors + horizontalRotors);
            averageValuesComponent.avgCeilingHeightModifier *= t;
        }
    }

    /// <summary>
    /// Recomputes only the radius and force-point averages, using the current centre of mass, so
    /// shifting mass is followed without rebuilding every statistic.
    /// </summary>
    void UpdateHoverLines(MachineRotorNode machineNode)
    {
        int hoverRotors = _hoveringRotors.Count;
        machineNode.localCOMComponent.localCOM = machineNode.rigidbodyComponent.rb.centerOfMass;
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;
        averageValuesComponent.avgHoverRadiusSqr = 0;
        averageValuesComponent.avgForcePos = Vector3.zero;
        for (int i = 0; i < hoverRotors; i++)
        {
            RotorBladeNode b = _hoveringRotors[i];
            Vector3 localPos = b.transformComponent.T.localPosition;
            Vector3 localSpaceDiff = localPos - machineNode.localCOMComponent.localCOM;
            localSpaceDiff.y = 0;
            averageValuesComponent.avgHoverRadiusSqr += Mathf.Max(localSpaceDiff.sqrMagnitude, 1);
            averageValuesComponent.avgForcePos += localSpaceDiff / b.forcePointScaleComponent.forcePointScale;
        }
        if (hoverRotors > 0)
        {
            float t = 1f / (float)hoverRotors;
            averageValuesComponent.avgHoverRadiusSqr *= t;
            averageValuesComponent.avgForcePos *= t;
            averageValuesComponent.avgForcePos += machineNode.localCOMComponent.localCOM;
        }
    }

    /// <summary>
    /// Each hovering blade gets two requests (CarryingMass and TiltRadius) with the hovering count;
    /// each horizontal blade gets one (HorizontalThrust) with the horizontal count.
    /// </summary>
    void UpdateStatistics()
    {
        int hoverRotors = _hoveringRotors.Count;
        for (int i = 0; i < hoverRotors; i++)
        {
            RotorBladeNode node = _hoveringRotors[i];
            AdjustRotorValuesBasedOnConfiguration(node, node.ID, BladeGroup.CarryingMass, hoverRotors);
            AdjustRotorValuesBasedOnConfiguration(node, node.ID, BladeGroup.TiltRadius, hoverRotors);
        }
        int horizontalRotors = _horizontalRotors.Count;
        for (int i = 0; i < horizontalRotors; i++)
        {
            RotorBladeNode node = _horizontalRotors[i];
            AdjustRotorValuesBasedOnConfiguration(node, node.ID, BladeGroup.HorizontalThrust, horizontalRotors);
        }
    }

    /// <summary>
    /// Packs the blade ID, the blade count and the group index, and dispatches them through the
    /// blade's own component by reference.
    /// </summary>
    void AdjustRotorValuesBasedOnConfiguration(RotorBladeNode n, int referenceID, BladeGroup refreshType, int totalNumRotors)
    {
        DiminishingReturnsValueInfo dimRetInfo = new DiminishingReturnsValueInfo(referenceID, totalNumRotors, (int)refreshType);
        n.diminishingReturnsValueComponent.updateDiminishingReturnsValue.Dispatch(ref dimRetInfo);
    }

    /// <summary>
    /// Classifies the horizontal distance between the average force point and the centre of mass.
    /// Beyond avgRotorSize, the whole offset is used as the hover force offset. Between
    /// avgZeroTiltSize and avgRotorSize, the machine instead gets a balance tilt and a drift
    /// target. Within avgZeroTiltSize, all three stay zero.
    /// </summary>
    void UpdateIndividualBladeForcePositions(MachineRotorNode machineNode)
    {
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;
        IMachineTiltComponent machineTiltComponent = machineNode.machineTiltComponent;
        IMachineDriftComponent machineDriftComponent = machineNode.machineDriftComponent;
        IForceOffsetComponent forceOffsetComponent = machineNode.forceOffsetComponent;

        forceOffsetComponent.localForceOffset = Vector3.zero;

        machineTiltComponent.localBalanceTilt = Vector3.zero;

        machineDriftComponent.targetLocalDrift = Vector3.zero;

        Vector3 forceCenter = machineNode.rigidbodyComponent.rb.centerOfMass;

        int hoverRotorCount = _hoveringRotors.Count;
        if (hoverRotorCount > 0)
        {
            Vector3 diff = averageValuesComponent.avgForcePos - forceCenter;
            diff.y = 0;
            float avgOffset = diff.magnitude;

            if (avgOffset > averageValuesComponent.avgRotorSize)
            {
                forceOffsetComponent.localForceOffset = diff;
            }
            else if (avgOffset > averageValuesComponent.avgZeroTiltSize)
            {
                // Example: rotor size 2, zero-tilt size 0.5, offset 1 gives perc 0.5, so the drift
                // target is half of avgDriveMaxSpeed, pointing away from the offset.
                float perc = Mathf.Clamp01(avgOffset / averageValuesComponent.avgRotorSize);

                Quaternion rot = Quaternion.FromToRotation(diff, Vector3.up);

                // avgTilt is already in radians, so this is the fraction of a right angle; an
                // avgTilt of π/4 gives 0.5.
                float rotRatio = averageValuesComponent.avgTilt / (Mathf.PI * 0.5f);
                Vector3 euler = rot.eulerAngles;
                for (int i = 0; i < 3; i++)
                {
                    // Wraps Euler angles into -180..180 so that small negative rotations do not
                    // appear as values near 360.
                    if (euler[i] > 180)
                        euler[i] -= 360;
                }
                machineTiltComponent.localBalanceTilt = euler * Mathf.Deg2Rad * rotRatio;
                machineDriftComponent.targetLocalDrift = -diff.normalized * averageValuesComponent.avgDriveMaxSpeed * perc;
            }
        }
    }

    /// <summary>
    /// Adds the vertical hover force. While rise or lower is held, the target climb speed is the
    /// current one shifted by avgMaxHeightChangeSpeed; with neither held, the target is zero, so
    /// the machine holds its height.
    /// </summary>
    void UpdateVerticalVelocity(MachineRotorNode machineNode)
    {
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;
        Rigidbody machineNodeRB = machineNode.rigidbodyComponent.rb;
        // Hover height
        IRotorInputComponent inputComponent = machineNode.inputComponent;
        Vector3 vel = Vector3.zero;
        float climbSpeed = 0;
        float driveInput = 0;
        if (inputComponent.inputRise)
        {
            climbSpeed = 1f;
            driveInput = 1f;
        }
        else if (inputComponent.inputLower)
        {
            climbSpeed = -1f;
            driveInput = 1;
        }

        float currentClimbSpeed = machineNodeRB.velocity.y;
        float robotHeight = machineNode.robotHeightComponent.robotHeight;
        // The climb speed limit shrinks near the ceiling, and the stopping speed is added
        // afterwards so the height limit can push back.
        float clampedVelocity = RotorMathService.ClampToCeiling(averageValuesComponent.avgMaxHeightChangeSpeed, robotHeight);
        float stoppingForce = RotorMathService.GetCeilingStoppingSpeed(robotHeight);

        // Example: current 2, rise, max 5: the desired speed is 7, capped at the clamped 5; with a
        // stopping speed of 0 and avgHeightAcceleration 3, the error of 3 is applied in full.
        float desiredClimbSpeed = driveInput * currentClimbSpeed + climbSpeed * averageValuesComponent.avgMaxHeightChangeSpeed;

        if (desiredClimbSpeed > clampedVelocity)
        {
            desiredClimbSpeed = clampedVelocity;
        }

        desiredClimbSpeed += stoppingForce;

        // this is the actual acceleration change we want
        float rawError = desiredClimbSpeed - currentClimbSpeed;
        // The change is limited to avgHeightAcceleration in magnitude but keeps the error's sign.
        // Descending targets are not floored, only this step size.
        float signedClampedChange = Mathf.Min(averageValuesComponent.avgHeightAcceleration, Mathf.Abs(rawError)) * Mathf.Sign(rawError);

        vel = Vector3.up * signedClampedChange;

        Debug.DrawRay(machineNode.rigidbodyComponent.rb.worldCenterOfMass, vel, Color.magenta);
        // Subtracting world gravity adds the acceleration needed to cancel it, so zero error still
        // yields a force that holds the machine up.
        vel -= _worldGravity;

        // Multiplied by modifiedMass, so tilting past avgFullHoverAngle lowers both lift and
        // control authority.
        Vector3 force = vel * machineNode.massComponent.modifiedMass;
        _appliedHoverForce += force;
    }

    /// <summary>
    /// Pushes the machine horizontally toward the side it leans. The drift target is the horizontal
    /// part of machine up in local axes. Its speed rises linearly with tilt up to
    /// avgDriftMaxSpeedAngle; a tilt of half that angle gives half of avgDriveMaxSpeed.
    /// </summary>
    void DoHoverDriftForce(MachineRotorNode machineNode)
    {
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;
        IMachineDriftComponent machineDriftComponent = machineNode.machineDriftComponent;
        Rigidbody machineRigidbody = machineNode.rigidbodyComponent.rb;
        Transform machineTransform = machineRigidbody.transform;
        Vector3 machineUp = machineTransform.up;
        Quaternion machineRotation = machineTransform.rotation;

        // the machine drifts towards the side it is tilted to
        float tiltAngle = Vector3.Angle(Vector3.up, machineUp) * Mathf.Deg2Rad;
        Vector3 localDriftDir = machineUp;
        localDriftDir.y = 0;
        localDriftDir = Quaternion.Inverse(machineRotation) * localDriftDir;
        localDriftDir.y = 0;
        machineDriftComponent.targetDriftSpeed = averageValuesComponent.avgDriveMaxSpeed * Mathf.Clamp01(tiltAngle / averageValuesComponent.avgDriftMaxSpeedAngle);
        machineDriftComponent.targetLocalDrift = localDriftDir.normalized * machineDriftComponent.targetDriftSpeed;

        Vector3 driftAccel = Vector3.zero;
        Vector3 localVel = Quaternion.Inverse(machineRotation) * machineRigidbody.velocity;
        Vector3 driftDif = machineDriftComponent.targetLocalDrift - localVel;
        // Only local x and z are handled (i steps 0, 2). Acceleration is added only while the
        // target is above 0.01 and the velocity difference still points the same way, meaning the
        // machine is below target speed.
        for (int i = 0; i < 3; i += 2)
        {
            float targetDrift = machineDriftComponent.targetLocalDrift[i];
            float difference = driftDif[i];
            if (Mathf.Abs(targetDrift) > 0.01f && Mathf.Abs(difference) > 0 && Mathf.Sign(difference) == Mathf.Sign(targetDrift))
            {
                // Mathf.Min of two same-signed values: for positive drift it takes the smaller,
                // for negative drift the one of larger magnitude.
                driftAccel[i] = Mathf.Min(targetDrift, difference);
            }
        }
        // The acceleration vector's length is capped at avgDriftAcceleration.
        if (driftAccel.sqrMagnitude > averageValuesComponent.avgDriftAcceleration * averageValuesComponent.avgDriftAcceleration)
        {
            driftAccel = driftAccel.normalized * averageValuesComponent.avgDriftAcceleration;
        }
        // Converted back to world space with the unmodified mass, and its vertical part removed so
        // the drift never lifts or sinks the machine.
        Vector3 force = machineRotation * driftAccel * machineNode.massComponent.mass;
        force.y = 0;
        _appliedHoverForce += force;
    }

    /// <summary>
    /// Adds strafe acceleration from input, or braking when there is no input, in a yaw-only frame
    /// built from the flattened forward vector, so pitch and roll do not skew the axes.
    /// </summary>
    void DoDriftForce(MachineRotorNode machineNode)
    {
        IMachineDriftComponent machineDriftComponent = machineNode.machineDriftComponent;
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;
        IRotorInputComponent inputComponent = machineNode.inputComponent;

        Rigidbody machineRigidbody = machineNode.rigidbodyComponent.rb;

        #region Drift calculation

        float mass = machineNode.massComponent.modifiedMass;
        Transform machineTransform = machineRigidbody.transform;
        Vector3 machineScaleForward = machineTransform.forward;
        machineScaleForward.y = 0;
        Quaternion localSpaceRotation = Quaternion.FromToRotation(machineScaleForward, Vector3.forward);
        Vector3 localVel = localSpaceRotation * machineRigidbody.velocity;
        localVel.y = 0;

        Vector3 driftDir = Vector3.zero;
        if (inputComponent.inputForward)
        {
            driftDir += Vector3.forward * averageValuesComponent.avgStrafeAcceleration;
        }
        if (inputComponent.inputBack)
        {
            driftDir += Vector3.back * averageValuesComponent.avgStrafeAcceleration;
        }

        // Left and right strafe only with a single hovering rotor or under camera control;
        // otherwise they turn the machine in UpdateForwardVelocity.
        if (_hoveringRotors.Count == 1 || LocalPlayerContext.IsCameraControlActive())
        {
            if (inputComponent.inputRight)
            {
                driftDir += Vector3.right * averageValuesComponent.avgStrafeAcceleration;
            }
            if (inputComponent.inputLeft)
            {
                driftDir += Vector3.left * averageValuesComponent.avgStrafeAcceleration;
            }
        }

        // With no meaningful input and some motion, the force opposes the current velocity. On
        // axes where the drift target and the velocity share a sign, braking is removed while the
        // machine is slower than the target and scaled down while it is less than twice as fast.
        if (driftDir.sqrMagnitude < 0.01f && localVel.sqrMagnitude > 0.01f)
        {
            // std physics when no input is being given.
            Vector3 newDriftDir = localVel.normalized;
            Vector3 driftDif = machineDriftComponent.targetLocalDrift - localVel;
            for (int i = 0; i < 3; i += 2)
            {
                if (Mathf.Sign(machineDriftComponent.targetLocalDrift[i]) == Mathf.Sign(localVel[i]))
                {
                    // Example: target 2 and velocity 3 give driftDif -1, which is above -2, so
                    // braking is scaled by 1/2; a velocity of 5 gives -3 and keeps full braking.
                    if (Mathf.Abs(machineDriftComponent.targetLocalDrift[i]) > localVel[i] * Mathf.Sign(machineDriftComponent.targetLocalDrift[i]))
                        newDriftDir[i] = 0;
                    else if (driftDif[i] > -Mathf.Abs(machineDriftComponent.targetLocalDrift[i]))
                        newDriftDir[i] *= Mathf.Abs(driftDif[i]) / Mathf.Abs(machineDriftComponent.targetLocalDrift[i]);
                }
            }
            driftDir = -newDriftDir * averageValuesComponent.avgStrafeAcceleration;
            // Braking uses the unmodified mass, so a tilted machine slows as firmly as a level
            // one.
            mass = machineNode.massComponent.mass;
        }

        Vector3 targetLocalVel = localVel + driftDir;
        float maxMoveSpeed = averageValuesComponent.avgStrafeMaxSpeed + machineDriftComponent.targetDriftSpeed;
        // Caps the resulting speed at avgStrafeMaxSpeed plus the current drift target. Velocity
        // (0,0,4) plus forward 3 with a cap of 5 trims driftDir to (0,0,1).
        if (targetLocalVel.sqrMagnitude > maxMoveSpeed * maxMoveSpeed)
        {
            driftDir = targetLocalVel.normalized * maxMoveSpeed - localVel;
        }

        Vector3 localForce = Quaternion.Inverse(localSpaceRotation) * driftDir;
        Vector3 force = RotorMathService.ClampToCeiling(localForce * mass, machineNode.robotHeightComponent.robotHeight);
        _appliedHoverForce += force;
        #endregion
    }

    /// <summary>
    /// Yaw control, used only with two or more hovering rotors. The angular velocity about machine
    /// up is driven toward a target rate by torque scaled by avgHoverRadiusSqr and mass.
    /// </summary>
    void UpdateForwardVelocity(MachineRotorNode machineNode, float dt)
    {
        if (_hoveringRotors.Count > 1)
        {
            IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;
            Rigidbody machineRigidbody = machineNode.rigidbodyComponent.rb;
            Transform machineNodeTransform = machineRigidbody.transform;

            Vector3 machineUp = machineNodeTransform.up;
            float mass = machineNode.massComponent.modifiedMass;

            float yVelDot = Vector3.Dot(machineRigidbody.angularVelocity, machineUp);

            float forces = 0;

            bool alterYVel = false;
            if (!LocalPlayerContext.IsCameraControlActive())
            {
                forces += ProcessManualTurnAcceleration(machineNode.inputComponent,
                                                        averageValuesComponent.avgTurnAcceleration);
            }
            else
            {
                float turnDir = LocalPlayerContext.GetRelativeYaw();
                forces += ComputeTurnAcceleration(turnDir, averageValuesComponent.avgTurnAcceleration);

                // Under camera control, a relative yaw within ±5 adds an immediate damping
                // velocity change and also requests the braking torque below.
                if (Mathf.Abs(turnDir) < 5f)
                {
                    DampenForStopping(machineRigidbody, machineUp, yVelDot, machineNode.stoppingParamsComponent.stoppingDampingScale);
                    alterYVel = true;
                }
            }

            // If the predicted rate after dt would pass avgTurnMaxRate, the force becomes exactly
            // the gap to the limit in the current spin direction. Rate 1, force 2, dt 0.02 and
            // limit 1.02 give 0.02.
            if (Mathf.Abs(yVelDot + forces * dt) > averageValuesComponent.avgTurnMaxRate)
            {
                forces = averageValuesComponent.avgTurnMaxRate * Mathf.Sign(yVelDot) - yVelDot;
            }

            // With no turn force, or while centred under camera control, the spin is braked by up
            // to avgTurnAcceleration using the unmodified mass; rates at or below 0.01 are left
            // alone.
            if (forces == 0 || alterYVel)
            {
                if (Mathf.Abs(yVelDot) > 0.01f)
                {
                    forces = -Mathf.Min(averageValuesComponent.avgTurnAcceleration, Mathf.Abs(yVelDot)) * Mathf.Sign(yVelDot);
                    mass = machineNode.massComponent.mass;
                }
            }

            Vector3 globalInstantAccel = machineUp * forces;

            Vector3 rawAngularAccel = globalInstantAccel * averageValuesComponent.avgHoverRadiusSqr * mass;

            _appliedTorque += rawAngularAccel;
        }
    }

    /// <summary>
    /// Right adds and left subtracts, so both held cancel to 0.
    /// </summary>
    float ProcessManualTurnAcceleration(IRotorInputComponent inputComponent, float accel)
    {
        float turnAccel = 0;
        if (inputComponent.inputRight)
        {
            turnAccel += accel;
        }
        if (inputComponent.inputLeft)
        {
            turnAccel -= accel;
        }

        return turnAccel;
    }

    /// <summary>
    /// A dead band of ±5 around zero gives no turn; a dir of -12 returns +accel, the same sign that
    /// right input gives.
    /// </summary>
    float ComputeTurnAcceleration(float dir, float accel)
    {
        float turnAccel = 0;
        if (dir < -5f)
        {
            turnAccel += accel;
        }
        else if (dir > 5f)
        {
            turnAccel -= accel;
        }

        return turnAccel;
    }

    /// <summary>
    /// Cancels stoppingDampingScale times the current yaw rate about machine up. It is applied as a
    /// velocity change straight to the rigidbody, outside the torque accumulator.
    /// </summary>
    void DampenForStopping(Rigidbody machineRigidbody, Vector3 machineUp, float yVelDot, float stoppingDampingScale)
    {
        Vector3 vel = machineUp * -yVelDot;
        vel *= stoppingDampingScale;
        machineRigidbody.AddTorque(vel, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Steers pitch and roll toward targetLocalTilt; yaw is ignored. Euler angles are wrapped into
    /// ±180 degrees and converted to radians before the error is taken.
    /// </summary>
    void DoLevelling(MachineRotorNode machineNode, float dt)
    {
        IAverageMovementValuesComponent averageValuesComponent = machineNode.averageMovementValuesComponent;
        Rigidbody rb = machineNode.rigidbodyComponent.rb;
        Transform machineNodeTransform = rb.transform;
        Quaternion rot = machineNodeTransform.rotation;
        Vector3 desiredAccel = Vector3.zero;
        Vector3 localRot = machineNodeTransform.localRotation.eulerAngles;

        localRot.y = 0; // no yaw levelling
        if (localRot.x > 180) localRot.x -= 360;
        if (localRot.z > 180) localRot.z -= 360;

        localRot *= Mathf.Deg2Rad;

        Vector3 localVel = Quaternion.Inverse(rot) * rb.angularVelocity;
        localVel.y = 0; // disable yaw rotations from doing stuff.

        Vector3 error = CalculateNextLevelingUpdateStepForChannels(machineNode, localRot);
        // Overshoot guess: the current rate is scaled by (|rate|/avgLevelAcceleration + 1)/2. A
        // rate of 0.4 with acceleration 2 gives a factor of 0.6, so 0.24.
        float forceRatio = localVel.magnitude / averageValuesComponent.avgLevelAcceleration;
        Vector3 forceWithOvershootCorrection = localVel;
        for (int i = 0; i < 3; i += 2)
        {
            forceWithOvershootCorrection[i] *= (forceRatio + 1) * 0.5f;

            float velAbs = Mathf.Abs(localVel[i]);
            float errorAbs = Mathf.Abs(error[i]);
            if (errorAbs > 0.01f || velAbs > 0.01f)
            {
                // Per axis: over the rate limit, or if the predicted motion would pass the
                // remaining error, the whole rate is cancelled. Otherwise the axis accelerates
                // toward the error by at most avgLevelAcceleration and errorAbs/dt. Rate 0.24
                // against an error of 0.1 therefore brakes.
                if (velAbs > averageValuesComponent.avgLevelRate)
                {
                    desiredAccel[i] = -localVel[i];
                    continue;
                }

                if (Mathf.Abs(forceWithOvershootCorrection[i]) > errorAbs)
                {
                    desiredAccel[i] = -localVel[i];
                    continue;
                }
                desiredAccel[i] = Mathf.Min(averageValuesComponent.avgLevelAcceleration, errorAbs / dt) * Mathf.Sign(error[i]);
            }
        }
        float finalForce = averageValuesComponent.avgLevelAcceleration;
        // The combined pitch and roll acceleration is capped at avgLevelAcceleration in length, so
        // both axes share one budget.
        if (desiredAccel.sqrMagnitude > finalForce * finalForce)
        {
            desiredAccel = desiredAccel.normalized * finalForce;
        }
        Vector3 globalInstantAccel = rot * desiredAccel;

        // Like turning, torque scales with avgHoverRadiusSqr and modifiedMass, and it is then
        // clamped by height.
        Vector3 rawAngularAccel = RotorMathService.ClampToCeiling(globalInstantAccel * averageValuesComponent.avgHoverRadiusSqr * machineNode.massComponent.modifiedMass, machineNode.robotHeightComponent.robotHeight);

        _appliedTorque += rawAngularAccel;
    }

    /// <summary>
    /// Returns the remaining tilt to correct. For the own machine under camera control, the camera
    /// pitch (converted to radians) is added to the pitch target.
    /// </summary>
    Vector3 CalculateNextLevelingUpdateStepForChannels(MachineRotorNode machineNode, Vector3 localRot)
    {
        if (machineNode.ownerComponent.ownedByMe && LocalPlayerContext.IsCameraControlActive())
        {
            Vector3 targetLocalTilt = machineNode.machineTiltComponent.targetLocalTilt;
            targetLocalTilt.x += LocalPlayerContext.GetCameraPitch() * Mathf.Deg2Rad;
            return targetLocalTilt - localRot;
        }
        return machineNode.machineTiltComponent.targetLocalTilt - localRot;
    }

    /// <summary>
    /// Each tracked blade adds its own drag, so total drag grows with blade count. All blades share
    /// one speed and direction per step.
    /// </summary>
    void DoDrag(MachineRotorNode machineNode)
    {
        float speed = machineNode.rigidbodyComponent.rb.velocity.magnitude;
        Vector3 invVelDir = machineNode.rigidbodyComponent.rb.velocity.normalized;
        for (int i = 0; i < _hoveringRotors.Count; i++)
        {
            AddDrag(_hoveringRotors[i], speed, invVelDir);
        }
        for (int i = 0; i < _horizontalRotors.Count; i++)
        {
            AddDrag(_horizontalRotors[i], speed, invVelDir);
        }
    }

    /// <summary>
    /// Drag starts at dragStartSpeed. Within dragCurveSpan above that, dragCurve is evaluated at
    /// 0..1; beyond it, the force grows linearly by dragCurveSlope per extra span.
    /// </summary>
    void AddDrag(RotorBladeNode node, float speed, Vector3 invVelDir)
    {
        IRotorDragComponent dragComponent = node.dragComponent;
        if (speed > dragComponent.dragStartSpeed)
        {
            float dragMul = 0;
            float localSpeed = speed - dragComponent.dragStartSpeed;
            if (localSpeed > dragComponent.dragCurveSpan)
            {
                float localSpeedInCurvedPhase = localSpeed - dragComponent.dragCurveSpan;
                float linearPhaseDelta = localSpeedInCurvedPhase / dragComponent.dragCurveSpan;
                // Example: start 10, span 20, slope 0.5, force 100, speed 50: localSpeed is 40, so
                // 20 lies in the linear phase, giving (1 + 1 × 0.5) × 100 = 150.
                dragMul = (1f + linearPhaseDelta * dragComponent.dragCurveSlope) * dragComponent.dragCurveForce;
            }
            else
            {
                float t = localSpeed / dragComponent.dragCurveSpan;
                dragMul = dragComponent.dragCurve.Evaluate(t) * dragComponent.dragCurveForce;
            }

            // The drag is added opposite to the normalized velocity passed in.
            _appliedDragForce += (-invVelDir * dragMul);
        }
    }

    /// <summary>
    /// A blade facing a given direction responds positively to input in that direction and
    /// negatively to the opposite input. When neither is pressed it returns false with dir 1.
    /// </summary>
    bool DoPrimaryInput(MachineRotorNode machineNode, CubeFace forceDir, out float dir)
    {
        IRotorInputComponent inputComponent = machineNode.inputComponent;
        bool inputPositive = false;
        bool inputNegative = false;

        CubeFace fd = forceDir;
        switch (fd)
        {
            case CubeFace.Up:
                inputPositive = inputComponent.inputRise;
                inputNegative = inputComponent.inputLower;
                break;
            case CubeFace.Down:
                inputPositive = inputComponent.inputLower;
                inputNegative = inputComponent.inputRise;
                break;
            case CubeFace.Front:
                inputPositive = inputComponent.inputForward;
                inputNegative = inputComponent.inputBack;
                break;
            case CubeFace.Back:
                inputPositive = inputComponent.inputBack;
                inputNegative = inputComponent.inputForward;
                break;
            case CubeFace.Right:
                inputPositive = inputComponent.inputRight;
                inputNegative = inputComponent.inputLeft;
                break;
            case CubeFace.Left:
                inputPositive = inputComponent.inputLeft;
                inputNegative = inputComponent.inputRight;
                break;
        }

        if (inputPositive)
        {
            dir = 1;
            return true;
        }
        else if (inputNegative)
        {
            dir = -1;
            return true;
        }
        dir = 1;
        return false;
    }

    /// <summary>
    /// Fallback direction when no matching input is held. Thrust opposes the blade's own world
    /// velocity along its axis; a dot product of 0.5 gives -1. If that is negligible, thrust
    /// opposes the machine's local yaw rate. Otherwise it returns false.
    /// </summary>
    bool DoSecondaryInput(Rigidbody machineRigidbody, RotorBladeNode b, Vector3 localUpVector, out float dir)
    {
        float applyMultiplier = Vector3.Dot(b.rotorDataComponent.rotorData.worldVel, localUpVector);

        if (Mathf.Abs(applyMultiplier) > 0.01f)
        {
            dir = -Mathf.Sign(applyMultiplier);
            return true;
        }
        else
        {
            Vector3 machineLocalAngularVelocity = Quaternion.Inverse(machineRigidbody.transform.rotation) * machineRigidbody.angularVelocity;
            if (Mathf.Abs(machineLocalAngularVelocity.y) > 0.01f)
            {
                dir = -Mathf.Sign(machineLocalAngularVelocity.y);
                return true;
            }
        }
        dir = 1;
        return false;
    }

    #region fields!

    /// <summary>
    /// Stays 0 until an owned machine node is added; both tick methods query the database with it
    /// each step.
    /// </summary>
    int _machineID;
    /// <summary>
    /// Subtracted in UpdateVerticalVelocity so that hovering cancels gravity.
    /// </summary>
    Vector3 _worldGravity;
    CeilingInfo _rotorMathService;
    CameraAngleTracker _localPlayerContext;
    IEngineNodeDB _nodesDB;

    /// <summary>
    /// Only locally owned blades; membership changes through Add, Remove and the destroyed-part
    /// callback.
    /// </summary>
    FasterList<RotorBladeNode> _hoveringRotors = new FasterList<RotorBladeNode>();
    FasterList<RotorBladeNode> _horizontalRotors = new FasterList<RotorBladeNode>();

    /// <summary>
    /// Cleared at the start of each enabled physics step and applied once at its end.
    /// </summary>
    Vector3 _appliedHoverForce = Vector3.zero;
    Vector3 _appliedTorque = Vector3.zero;
    Vector3 _appliedDragForce = Vector3.zero;

    #endregion
}
