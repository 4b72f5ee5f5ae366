/*
 * Animates rotor blades on every tick. For each machine it eases the displayed power toward the
 * target power. For each live, visible blade that machine owns, it spins the blade, tilts hovering
 * rotors from movement input, and places a ground effect where a ray from the blade hits a
 * surface. Blades of that machine that are destroyed or hidden have their effect faded out
 * instead. Machines and blades both come from nodesDB and are matched by the blade owner's
 * machineId against the machine ID.
 */
using Simulation.Hardware.Movement.Rotors;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class RotorGraphicsEngine : IQueryableNodeEngine, ITickable
{
    [Inject]
    internal CameraAngleTracker PlayerInput { private get; set; }

    public void Tick(float dt)
    {
        var machines = nodesDB.QueryNodes<MachineRotorGraphicsNode>();
        var blades = nodesDB.QueryNodes<RotorBladeGraphicsNode>();

        for (int machineIndex = 0; machineIndex < machines.Count; ++machineIndex)
        {
            MachineRotorGraphicsNode machine = machines[machineIndex];
            IRotorPowerValueComponent powerValueComponent = machine.powerValueComponent;

            // Moves currentPower toward power by at most powerChangeRate * dt and never past it.
            // With power 1, currentPower 0.2, rate 2 and dt 0.1, the step is min(0.2, 0.8) = 0.2,
            // giving 0.4. When the two are equal, the Min term is zero, so nothing changes.
            powerValueComponent.currentPower += Mathf.Sign(powerValueComponent.power - powerValueComponent.currentPower) * Mathf.Min(powerValueComponent.powerChangeRate * dt, Mathf.Abs(powerValueComponent.power - powerValueComponent.currentPower));

            for(int bladeIndex = 0; bladeIndex < blades.Count; ++bladeIndex)
            {
                RotorBladeGraphicsNode blade = blades[bladeIndex];

                if (blade.ownerComponent.machineId == machine.ID &&
                    !blade.partDestroyedComponent.destroyed &&
                    !blade.visibilityComponent.isHidden)
                {
                    UpdateBladeSpinning(blade, powerValueComponent.currentPower);
                    UpdateBladeTilting(machine, blade, dt);
                    UpdateGroundEffect(blade);
                }
                else if (blade.ownerComponent.machineId == machine.ID)
                {
                    HideGroundEffect(blade);
                }
            }
        }
    }

    private void UpdateBladeSpinning(RotorBladeGraphicsNode blade, float power)
    {
        var data = blade.rotorGraphicsComponent.rotorGraphics;

        Transform spinningPivot = blade.spinningPivotTransformComponent.spinningPivot;
        if (spinningPivot != null)
        {
            // Blends the slow and fast spin rates by power clamped to 0..1. Power 0.25 with rates
            // 4 and 20 gives 0.75*4 + 0.25*20 = 8 degrees, which is then scaled by
            // rotateRandomScale. The amount is applied once per tick and is not multiplied by dt.
            float rotate = (1f - Mathf.Clamp01(power)) * data.rotateRatePerFrame + Mathf.Clamp01(power) * data.rotateRateFastPerFrame;
            rotate *= data.rotateRandomScale;
            spinningPivot.Rotate(0f, rotate, 0f);
        }
    }

    private void UpdateBladeTilting(MachineRotorGraphicsNode machine, RotorBladeGraphicsNode blade, float dt)
    {
        var data = blade.rotorDataComponent.rotorData;
        var graphics = blade.rotorGraphicsComponent.rotorGraphics;

        Transform tiltPivot = blade.tiltPivotTransformComponent.tiltPivot;
        if (tiltPivot != null && data.hoveringRotor)
        {
            Vector3 localTilt = Vector3.zero;

            var input = machine.inputComponent;

            // Forward and back add opposite x axes, so holding both cancels out. The sideways z
            // component comes from one of the two helpers below.
            if (input.inputForward)
            {
                localTilt += Vector3.right;
            }
            if (input.inputBack)
            {
                localTilt += Vector3.left;
            }
            // The local player's machine uses camera-relative tilt while camera control is active.
            // Every other case, including machines owned by others, uses plain left/right input.
            if (machine.ownerComponent.ownedByMe && PlayerInput.IsCameraControlActive())
            {
                localTilt += RotationTiltToTiltVector(machine, data);
            }
            else
            {
                localTilt += NormalTiltToTiltVector(machine, data);
            }

            Vector3 worldTilt = machine.rigidbodyComponent.rb.transform.rotation * localTilt;

            Quaternion desiredRotation = Quaternion.AngleAxis(graphics.tiltAmount, worldTilt);
            // currentTilt turns toward the target rotation by at most tiltRate * dt degrees per
            // tick, which smooths sudden input changes.
            graphics.currentTilt = Quaternion.RotateTowards(graphics.currentTilt, desiredRotation, graphics.tiltRate * dt);

            // Resetting the local rotation first makes the world-space rotation below absolute
            // each tick instead of adding to the previous tick's tilt.
            tiltPivot.localRotation = Quaternion.identity;
            tiltPivot.Rotate(graphics.currentTilt.eulerAngles, Space.World);
        }
    }

    private Vector3 NormalTiltToTiltVector(MachineRotorGraphicsNode machine, RotorData data)
    {
        Vector3 localTilt = Vector3.zero;

        var input = machine.inputComponent;

        if (input.inputRight)
        {
            if (data.xInputFlipped)
            {
                localTilt += Vector3.forward;
            }
            else
            {
                localTilt += Vector3.back;
            }
        }
        if (input.inputLeft)
        {
            if (data.xInputFlipped)
            {
                localTilt += Vector3.back;
            }
            else
            {
                localTilt += Vector3.forward;
            }
        }

        return localTilt;
    }

    private Vector3 RotationTiltToTiltVector(MachineRotorGraphicsNode machine, RotorData data)
    {
        Vector3 localTilt = Vector3.zero;

        var input = machine.inputComponent;

        if (input.inputRight)
        {
            localTilt += Vector3.back;
        }
        if (input.inputLeft)
        {
            localTilt += Vector3.forward;
        }

        // Relative yaw beyond 5 in either direction adds an extra sideways tilt that honours
        // xInputFlipped. This sits on top of the left/right input above, which ignores the flip.
        // Yaw between -5 and 5 adds nothing.
        if (PlayerInput.GetRelativeYaw() > 5f)
        {
            if (data.xInputFlipped)
            {
                localTilt += Vector3.back;
            }
            else
            {
                localTilt += Vector3.forward;
            }
        }
        else if (PlayerInput.GetRelativeYaw() < -5f)
        {
            if (data.xInputFlipped)
            {
                localTilt += Vector3.forward;
            }
            else
            {
                localTilt += Vector3.back;
            }
        }
        return localTilt;
    }

    private void UpdateGroundEffect(RotorBladeGraphicsNode blade)
    {
        var data = blade.rotorGraphicsComponent.rotorGraphics;
        Transform groundEffect = data.groundEffect;

        if (groundEffect != null)
        {
            var bladePosition = blade.transformComponent.T.position;

            // flipped raycasts to check which one is hit closer
            var downDown = -blade.transformComponent.T.up;
            var maxEffectDistance = data.effectDistance;
            RaycastHit downwardsRayResult;
            var downwardsResult = Physics.Raycast(bladePosition, downDown, out downwardsRayResult, maxEffectDistance, LayerMasks.LayerMask04);
            
            RaycastHit upwardsRayResult;
            var upwardsResult = Physics.Raycast(bladePosition, -downDown, out upwardsRayResult, maxEffectDistance, LayerMasks.LayerMask04);

            var rayCastResult = downwardsRayResult;

            
            // If only one ray hits, that hit is used. If both hit, the nearer one wins, and a tie
            // goes to the downward ray. The starting value of rayCastResult is replaced on every
            // path that reads it.
            if (downwardsResult || upwardsResult)
            {
                if (downwardsResult != upwardsResult)
                {
                    rayCastResult = downwardsResult ? downwardsRayResult : upwardsRayResult;
                }
                else
                {
                    rayCastResult = downwardsRayResult.distance <= upwardsRayResult.distance
                                        ? downwardsRayResult
                                        : upwardsRayResult;
                }

                // visible
                data.groundEffectHidden = false;
                groundEffect.position = rayCastResult.point;
                // Looking at a point behind the surface along the negative normal turns the
                // effect's forward axis into the surface. effectRotation is then applied in the
                // effect's own axes.
                groundEffect.LookAt(groundEffect.position - rayCastResult.normal);
                groundEffect.Rotate(data.effectRotation, Space.Self);

                for (int i = 0; i < data.particleSystems.Length; ++i)
                {
                    ParticleSystem ps = data.particleSystems[i];
                    if (ps != null)
                    {
                        var col = ps.startColor;
                        // Alpha fades with distance. A hit 2 units away with effectDistance 8
                        // gives 1 - 0.25 = 0.75, and a hit at the full distance gives 0.
                        col.a = Mathf.Clamp01(1f - rayCastResult.distance / maxEffectDistance);
                        ps.startColor = col;
                    }
                }
            }
            else
            {
                // hidden
                HideGroundEffect(blade);
            }
        }
    }

    private void HideGroundEffect(RotorBladeGraphicsNode entity)
    {
        var data = entity.rotorGraphicsComponent.rotorGraphics;

        // The flag makes hiding run once: the particle loop is skipped until UpdateGroundEffect
        // clears the flag on a new hit.
        if (!data.groundEffectHidden)
        {
            data.groundEffectHidden = true;

            for (int i = 0; i < data.particleSystems.Length; ++i)
            {
                ParticleSystem ps = data.particleSystems[i];
                if (ps != null)
                {
                    var col = ps.startColor;
                    col.a = 0f;
                    ps.startColor = col;
                }
            }
        }
    }

    /// <summary>
    /// Read at the start of every Tick, so it must be assigned before the first tick.
    /// </summary>
    public IEngineNodeDB nodesDB { private get; set; }
}
