/*
 * Drives thruster cubes on each frame tick and each physics tick. Tick rebuilds per-machine counts
 * of live Left- and Right-facing thrusters, decides from cube input whether each visible thruster
 * is firing, and starts or stops its particles. PhysicsTick then pushes rigidbodies. With camera
 * control active, the local player's thrusters get camera-relative strafe, yaw and pitch forces
 * plus yaw and pitch damping. Otherwise, owned or AI thrusters flagged as receiving input fire
 * along their forward axis. DampYaw reads the counts left by the last Tick, and nodesDB must be
 * set before either tick runs.
 */
using Simulation.Hardware.Movement.Thruster;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using System.Collections.Generic;
using UnityEngine;
internal sealed class ThrusterEngine : IEngine, IQueryableNodeEngine, IPhysicallyTickable, ITickable, ITickableBase
{
    private CeilingInfo _forceModifier;
    private CameraAngleTracker _controlInput;
    private IEngineNodeDB _nodesDB;
    /// <summary>
    /// Maps a machine id to its count of undestroyed thrusters facing Left or Right by legacy
    /// direction. It is rebuilt on every Tick and read by DampYaw to split yaw damping among them.
    /// </summary>
    private Dictionary<int, int> _horizontalThrusterCounts = new Dictionary<int, int>();
    [Inject]
    internal CeilingInfo ForceModifier
    {
        private get
        {
            return _forceModifier;
        }
        set
        {
            _forceModifier = value;
        }
    }
    [Inject]
    internal CameraAngleTracker ControlInput
    {
        private get
        {
            return _controlInput;
        }
        set
        {
            _controlInput = value;
        }
    }
    void IPhysicallyTickable.PhysicsTick(float dt)
    {
        FasterReadOnlyListCast<INode, ThrusterNode> nodes = GetNodesDB().QueryNodes<ThrusterNode>();

        for (int i = 0; i < nodes.Count; i++)
        {
            ThrusterNode thrusterNode = nodes[i];

            // Hidden or destroyed thrusters, and those without a rigidbody, apply no force.
            if (!thrusterNode.visibilityComponent.isHidden && !thrusterNode.destroyedComponent.destroyed &&
                thrusterNode.rigidbodyComponent.rb != null)
            {
                // Thrusters owned by neither the local player nor AI are not pushed here.
                if (thrusterNode.ownerComponent.ownedByMe ||
                    thrusterNode.ownerComponent.ownedByAi)
                {
                    if (thrusterNode.functionalsEnabledComponent.isEnabled)
                    {
                        // Camera steering is used only for the local player's own thrusters. AI
                        // thrusters, and the player's when camera control is off, fire at full
                        // scale whenever UpdateThrusters has marked them as receiving input.
                        if (ControlInput.IsCameraControlActive() && thrusterNode.ownerComponent.ownedByMe)
                        {
                            ApplyPlayerThrust(thrusterNode, dt);
                        }
                        else if (thrusterNode.inputReceivedComponent.received)
                        {
                            ApplyThrust(thrusterNode, 1.0f);
                        }
                    }
                }
            }
        }
    }
    public void Tick(float dt)
    {
        UpdateThrusters(dt);
    }
    private void ApplyPlayerThrust(ThrusterNode node, float dt)
    {
        Vector3 zero = Vector3.zero;
        // Strafe, yaw and pitch parts are summed first so that ApplyClampedForce caps their total
        // at one thruster's force rather than capping each part.
        zero += GetStrafeForce(node);
        zero += GetYawTurnForce(node);
        zero += GetPitchTurnForce(node, dt);
        ApplyClampedForce(node, zero);
        // Damping runs after the force as velocity-change torque on the whole rigidbody, and it is
        // called once per thruster.
        DampYaw(node);
        DampPitch(node);
    }
    private void UpdateThrusters(float dt)
    {
        FasterReadOnlyListCast<INode, ThrusterNode> nodes = GetNodesDB().QueryNodes<ThrusterNode>();
        // Cleared each tick so counts never carry over. Every machine in the node query gets an
        // entry, even at zero, which lets DampYaw's TryGetValue succeed for it.
        _horizontalThrusterCounts.Clear();

        for (int i = 0; i < nodes.Count; i++)
        {
            ThrusterNode node = nodes[i];

            if (!_horizontalThrusterCounts.ContainsKey(node.ownerComponent.machineId))
            {
                _horizontalThrusterCounts.Add(node.ownerComponent.machineId, 0);
            }

            if (!node.destroyedComponent.destroyed)
            {
                // Counted by legacy direction in both control modes, whether the thruster is
                // visible or not.
                if (node.facingComponent.legacyDirection == CubeFace.Left ||
                    node.facingComponent.legacyDirection == CubeFace.Right)
                {
                    Dictionary<int, int> counts;
                    int machineId = node.ownerComponent.machineId;
                    counts = _horizontalThrusterCounts;
                    counts[machineId] = counts[machineId] + 1;
                }
            }

            if (!node.visibilityComponent.isHidden)
            {
                // Without camera control, the legacy direction selects the input and Up/Down
                // always count. With it, the actual direction is used and Up/Down count only when
                // vertical strafing is enabled.
                if (!ControlInput.IsCameraControlActive())
                {
                    UpdateInputFromLegacyDirection(node);
                }
                else
                {
                    UpdateInputFromActualDirection(node);
                }

                // Hidden thrusters skip this, so their particles keep whatever state they had.
                UpdateParticles(node);
            }
        }
    }
    private void ApplyThrust(ThrusterNode node, float scale)
    {
        Rigidbody rb = node.rigidbodyComponent.rb;
        Transform thrusterTransform = node.transformComponent.T;
        // Speed along the thruster's forward axis is clamped to 0..maxVelocity before the curve,
        // so moving backward counts as 0. For example, with maxVelocity 30 a dot of -3 becomes 0
        // and a dot of 50 becomes 30.
        float speedFactor = CurveUtility.Normalize(Mathf.Clamp(Vector3.Dot(rb.velocity, thrusterTransform.forward), 0, node.maxVelocityComponent.maxVelocity), node.maxVelocityComponent.maxVelocity, InterpollationCurve.SharpInverseSquare);
        // Only the first diminishing-returns entry is used.
        Vector3 force = thrusterTransform.forward * node.forceMagnitudeComponent.force * speedFactor * node.diminishingReturnsComponent.diminishingReturnsValue[0];
        // The ceiling clamp sees the unscaled force at the thruster's world height; scale is
        // applied after it, and PhysicsTick passes 1.
        force = ForceModifier.ClampToCeiling(force, thrusterTransform.position.y);
        force *= scale;
        Debug.DrawRay(thrusterTransform.position, force * 0.01f, Color.green);
        rb.AddForceAtPosition(force, thrusterTransform.position);
    }
    private Vector3 GetThrustForce(ThrusterNode node, float scale)
    {
        Transform thrusterTransform = node.transformComponent.T;
        // Unlike ApplyThrust, there is no speed factor or diminishing returns here;
        // ApplyClampedForce applies them once to the summed force.
        Vector3 force = thrusterTransform.forward * node.forceMagnitudeComponent.force;
        force = ForceModifier.ClampToCeiling(force, thrusterTransform.position.y);
        force *= scale;
        Debug.DrawRay(thrusterTransform.position, force * 0.01f, Color.green);
        return force;
    }
    private void ApplyClampedForce(ThrusterNode node, Vector3 force)
    {
        Rigidbody rb = node.rigidbodyComponent.rb;
        Transform thrusterTransform = node.transformComponent.T;
        float speedFactor = CurveUtility.Normalize(Mathf.Clamp(Vector3.Dot(rb.velocity, thrusterTransform.forward), 0, node.maxVelocityComponent.maxVelocity), node.maxVelocityComponent.maxVelocity, InterpollationCurve.SharpInverseSquare);
        Vector3 direction = force.normalized;
        float sqrMagnitude = force.sqrMagnitude;
        float maxForce = node.forceMagnitudeComponent.force;

        // Compares squares to avoid a square root. With max force 400, a summed force of length
        // 500 (250000 > 160000) is rescaled to length 400 in the same direction, while a length of
        // 300 stays as is.
        if (sqrMagnitude > maxForce * maxForce)
        {
            force = direction * maxForce;
        }

        // Speed factor and diminishing returns come after the cap, so the applied force can end up
        // below the maximum.
        force *= speedFactor * node.diminishingReturnsComponent.diminishingReturnsValue[0];
        rb.AddForceAtPosition(force, thrusterTransform.position);
    }
    private Vector3 GetStrafeForce(ThrusterNode node)
    {
        Vector3 force = Vector3.zero;
        Vector3 thrusterForward = node.transformComponent.T.forward;
        CubeInput input = node.cubeInputComponent.cubeInput;
        force += GetAxisForce(node, thrusterForward, ControlInput.GetCameraForward(), input.Forward, input.Back);
        // Forward/back and right/left use camera axes, so strafing follows the view rather than
        // the machine's own facing.
        force += GetAxisForce(node, thrusterForward, ControlInput.GetCameraRight(), input.Right, input.Left);

        if (node.verticalStrafingEnabledComponent.verticalStrafingEnabled)
        {
            force += GetAxisForce(node, thrusterForward, ControlInput.GetCameraUp(), input.Up, input.Down);
        }

        return force;
    }
    private Vector3 GetAxisForce(ThrusterNode node, Vector3 thrusterForward, Vector3 axis, bool positiveInput, bool negativeInput)
    {
        Vector3 force = Vector3.zero;
        float alignment = Vector3.Dot(axis, thrusterForward);
        float absAlignment = Mathf.Abs(alignment);

        // With Forward pressed and a camera-forward to thruster-forward dot of 0.6, thrust is
        // scaled by 0.6. At -0.6 it fires only for Back, still scaled by 0.6. A perpendicular
        // thruster, with a dot of 0, never fires.
        if ((positiveInput && alignment > 0) || (negativeInput && alignment < 0))
        {
            force += GetThrustForce(node, absAlignment);
        }

        return force;
    }
    private Vector3 GetYawTurnForce(ThrusterNode node)
    {
        Vector3 force = Vector3.zero;
        float yaw = ControlInput.GetRelativeYaw();
        float absYaw = Mathf.Abs(yaw);

        // A dead zone of 5 is followed by a linear ramp that saturates at 30: yaw 17.5 gives (17.5
        // - 5) / 25 = 0.5, and yaw 40 clamps to 1.
        if (absYaw > 5f)
        {
            if (node.facingComponent.legacyDirection == CubeFace.Left ||
                node.facingComponent.legacyDirection == CubeFace.Right)
            {
                var scale = (absYaw - 5f) / 25f;
                scale = Mathf.Clamp01(scale);

                // Positive yaw fires Left-facing thrusters and negative yaw fires Right-facing
                // ones; every other case clears the turning flag, which UpdateParticles reads.
                if (yaw > 0 && node.facingComponent.legacyDirection == CubeFace.Left)
                {
                    force += GetThrustForce(node, scale);
                    node.turningThrustInputComponent.received = true;
                }
                else if (yaw < 0 && node.facingComponent.legacyDirection == CubeFace.Right)
                {
                    force += GetThrustForce(node, scale);
                    node.turningThrustInputComponent.received = true;
                }
                else
                {
                    node.turningThrustInputComponent.received = false;
                }
            }
            else
            {
                node.turningThrustInputComponent.received = false;
            }
        }
        else
        {
            node.turningThrustInputComponent.received = false;
        }

        return force;
    }
    private Vector3 GetPitchTurnForce(ThrusterNode node, float dt)
    {
        Rigidbody rigidbody;

        float correctionTorque;
        Vector3 force = Vector3.zero;

        // Below 0.085 in magnitude nothing happens, and the turning flag that GetYawTurnForce set
        // just before is left as it was.
        float mouseYAxis = Mathf.Abs(ControlInput.GetHeightDifference());

        if (mouseYAxis > 0.085f)
        {
            if (node.facingComponent.pitchDirection == CubeFace.Up ||
                node.facingComponent.pitchDirection == CubeFace.Down)
            {
                rigidbody = node.rigidbodyComponent.rb;
                float mouseY = ControlInput.GetHeightDifference();

                // This is the target pitch rate about the local x axis; a height difference of 0.2
                // asks for -1 rad/s.
                float targetX = -5.0f * mouseY;

                float currentX = rigidbody.transform.InverseTransformVector(rigidbody.angularVelocity).x;

                // The gap to the target rate divided by dt is the angular acceleration that would
                // close it in one physics step.
                float requiredChangeX = (targetX - currentX) / dt;

                Vector3 torque = rigidbody.transform.right * requiredChangeX;

                Quaternion Q = rigidbody.transform.rotation * rigidbody.inertiaTensorRotation;

                // Turns that acceleration into torque by rotating into the inertia tensor's
                // principal frame, scaling by the diagonal tensor and rotating back.
                Vector3 torque2 = Q * Vector3.Scale(rigidbody.inertiaTensor, Quaternion.Inverse(Q) * torque);

                float radius = (rigidbody.worldCenterOfMass - node.transformComponent.T.position).magnitude;
                // Dividing by the lever arm from the center of mass to this thruster gives the
                // force needed from it.
                Vector3 _local = torque2 / radius;

                correctionTorque = _local.magnitude;

                int numUpThrusters = node.verticalCountComponent.numUpThrusters;
                int numDownThrusters = node.verticalCountComponent.numDownThrusters;

                // A zero thruster count for the needed side skips the branch, which also keeps the
                // division below from using zero.
                if (mouseY > 0 && node.facingComponent.pitchDirection == CubeFace.Up && numUpThrusters > 0)
                {
                    // The force is shared evenly, then taken as a fraction of one thruster's force
                    // and clamped. For example, 600 over 3 thrusters of force 400 gives 200 / 400
                    // = 0.5.
                    correctionTorque *= 1.0f / numUpThrusters;

                    float diminishingReturnsChosen =
                        correctionTorque / node.forceMagnitudeComponent.force;

                    diminishingReturnsChosen = Mathf.Clamp01(diminishingReturnsChosen);

                    force += GetThrustForce(node, diminishingReturnsChosen);
                    node.turningThrustInputComponent.received = true;
                }
                else if (mouseY < 0 && node.facingComponent.pitchDirection == CubeFace.Down && numDownThrusters > 0)
                {
                    correctionTorque *= 1.0f / numDownThrusters;

                    float diminishingReturnsChosen =
                        correctionTorque / node.forceMagnitudeComponent.force;

                    diminishingReturnsChosen = Mathf.Clamp01(diminishingReturnsChosen);

                    force += GetThrustForce(node, diminishingReturnsChosen);
                    node.turningThrustInputComponent.received = true;
                }
            }
        }

        return force;
    }
    private void DampPitch(ThrusterNode node)
    {
        Rigidbody rb = node.rigidbodyComponent.rb;
        // Projects angular velocity onto the body's right axis to get the current pitch rate.
        float angularVelocityZ = Vector3.Dot(rb.angularVelocity, rb.transform.right);

        if (node.facingComponent.pitchDirection == CubeFace.Up ||
            node.facingComponent.pitchDirection == CubeFace.Down)
        {
            if (Mathf.Abs(angularVelocityZ) > 0.01f)
            {
                Vector3 torque;

                float mouseYAxis = ControlInput.GetHeightDifference();
                float absMouseYAxis = Mathf.Abs(mouseYAxis);
                torque = Vector3.zero;

                // Each Up- or Down-pitch thruster that reaches this adds its own share, so the
                // torque is divided by the machine's vertical thruster count.
                int numVertThrusters = node.verticalCountComponent.numUpThrusters +
                                       node.verticalCountComponent.numDownThrusters;

                float thrustCorrection = 0f;

                if (numVertThrusters > 0)
                {
                    thrustCorrection = 1.0f / numVertThrusters;
                }

                // Full stopping damping applies while the height input is under 0.085 and weaker
                // slowing damping under 0.17; at 0.17 or more the torque is zero.
                if (absMouseYAxis < 0.085f)
                {
                    torque = rb.transform.right * angularVelocityZ *
                             -node.stoppingComponent.stoppingDampingScale * thrustCorrection;
                }
                else if (absMouseYAxis < 0.17f)
                {
                    torque = rb.transform.right * angularVelocityZ *
                             -node.stoppingComponent.slowingDampingScale * thrustCorrection;
                }

                // VelocityChange ignores mass and inertia. A pitch rate of 2, stopping scale 0.5
                // and 4 vertical thrusters give 2 × -0.5 × 0.25 = -0.25 rad/s from this thruster.
                rb.AddTorque(torque, ForceMode.VelocityChange);
            }
        }
    }
    private void DampYaw(ThrusterNode node)
    {
        Rigidbody rb = node.rigidbodyComponent.rb;
        float angularVelocityY = Vector3.Dot(rb.angularVelocity, rb.transform.up);

        if (node.facingComponent.legacyDirection == CubeFace.Left ||
            node.facingComponent.legacyDirection == CubeFace.Right)
        {
            if (Mathf.Abs(angularVelocityY) > 0.01f)
            {
                Vector3 torque;

                float mouseXAxis = ControlInput.GetRelativeYaw();
                float absMouseXAxis = Mathf.Abs(mouseXAxis);

                float mouseXAxis2 = Mathf.Abs(ControlInput.GetYawDelta());

                torque = Vector3.zero;

                int numHorThrusters = 0;

                // Only machines seen by the last Tick have an entry, so yaw damping starts after
                // the first Tick.
                if (_horizontalThrusterCounts.TryGetValue(node.ownerComponent.machineId, out numHorThrusters))
                {
                    float thrustCorrection = 0f;

                    if (numHorThrusters > 0)
                    {
                        thrustCorrection = 1.0f / numHorThrusters;
                    }

                    float dampingScale = 0f;

                    // Stopping damping needs relative yaw under 5 and a yaw delta of at most 5.
                    // Slowing damping needs yaw under 10 with the same delta limit. Otherwise the
                    // scale stays 0 and a zero torque is added.
                    if (absMouseXAxis < 5f && mouseXAxis2 <= 5f)
                    {
                        dampingScale = -node.stoppingComponent.stoppingDampingScale;
                    }
                    else if (absMouseXAxis < 10f && mouseXAxis2 <= 5f)
                    {
                        dampingScale = -node.stoppingComponent.slowingDampingScale;
                    }

                    torque = rb.transform.up * angularVelocityY * dampingScale * thrustCorrection;
                    rb.AddTorque(torque, ForceMode.VelocityChange);
                }
            }
        }
    }
    private void UpdateInputFromLegacyDirection(ThrusterNode node)
    {
        UpdateInput(node, node.facingComponent.legacyDirection, true);
    }
    private void UpdateInputFromActualDirection(ThrusterNode node)
    {
        UpdateInput(node, node.facingComponent.actualDirection, false);
    }
    private void UpdateInput(ThrusterNode node, CubeFace direction, bool canCountStrafingSeperately)
    {
        CubeFace face = direction;

        switch (face)
        {
            case CubeFace.Up:

                // If neither flag allows vertical input, received keeps its previous value rather
                // than being cleared; faces not listed also leave it unchanged.
                if (canCountStrafingSeperately ||
                    node.verticalStrafingEnabledComponent.verticalStrafingEnabled)
                {
                    node.inputReceivedComponent.received = node.cubeInputComponent.cubeInput.Up;
                }

                break;
            case CubeFace.Down:

                if (canCountStrafingSeperately ||
                    node.verticalStrafingEnabledComponent.verticalStrafingEnabled)
                {
                    node.inputReceivedComponent.received = node.cubeInputComponent.cubeInput.Down;
                }

                break;
            case CubeFace.Front:
                node.inputReceivedComponent.received = node.cubeInputComponent.cubeInput.Forward;
                break;
            case CubeFace.Back:
                node.inputReceivedComponent.received = node.cubeInputComponent.cubeInput.Back;
                break;
            case CubeFace.Right:
                node.inputReceivedComponent.received = node.cubeInputComponent.cubeInput.Right;
                break;
            case CubeFace.Left:
                node.inputReceivedComponent.received = node.cubeInputComponent.cubeInput.Left;
                break;
        }
    }
    private void UpdateParticles(ThrusterNode node)
    {
        for (int i = 0; i < node.particleEffects.particleSystems.Length; i++)
        {
            ParticleSystem thrusterParticle = node.particleEffects.particleSystems[i];

            if (thrusterParticle != null)
            {
                // && binds tighter than ||, so particles stop when there is neither strafe nor
                // turning input, or when the thruster is disabled or destroyed.
                if (!node.inputReceivedComponent.received && !node.turningThrustInputComponent.received ||
                    !node.functionalsEnabledComponent.isEnabled || node.destroyedComponent.destroyed)
                {
                    // particlePlaying mirrors each system, so Play and Stop are called only when
                    // the state changes.
                    if (node.particleEffects.particlePlaying[i])
                    {
                        thrusterParticle.Stop();
                        node.particleEffects.particlePlaying[i] = false;
                    }
                }
                else if (!node.particleEffects.particlePlaying[i])
                {
                    thrusterParticle.Play();
                    node.particleEffects.particlePlaying[i] = true;
                }
            }
        }
    }
    private IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }
    /// <summary>
    /// Write-only; it is read privately through GetNodesDB and must be set before either tick runs.
    /// </summary>
    public IEngineNodeDB nodesDB
    {
        set
        {
            _nodesDB = value;
        }
    }
}
