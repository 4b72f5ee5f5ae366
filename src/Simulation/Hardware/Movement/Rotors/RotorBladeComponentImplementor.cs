using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    internal sealed class RotorBladeComponentImplementor : MonoBehaviour, IRotorDataComponent, IRotorMaxVelocityComponent, IRotorForceMagnitudeComponent,
        ICeilingHeightModifierComponent, IMaxCarryMassComponent, IHeightChangeComponent, IStrafeComponent, ITurningComponent, ILevelingComponent,
        IDriftComponent, IRotorTiltComponent, IRotorDragComponent, IForcePointScaleComponent, IRotorGraphicsComponent, ITiltPivotTransformComponent,
        ISpinningPivotTransformComponent, IRotorAudioLevelComponent
    {
        public float maxVelocity = 20f;
        public float forceMagnitude = 100f;
        public float ceilingHeightModifier = 1f;
        public float maxCarryMass = 1000f;
        public float heightMaxChangeSpeed = 10f;
        public float heightAcceleration = 10f;
        public float strafeAcceleration = 10f;
        public float strafeMaxSpeed = 15f;
        public float turnAcceleration = 90f;
        public float turnMaxRate = 90f;
        public float turnTangentalAcceleration = 5f;
        public float turnTangentalMaxSpeed = 10f;
        public float levelAcceleration = 200f;
        public float levelMaxRate = 90f;
        public float driftAcceleration = 5f;
        public float driveMaxSpeed = 10f;
        public float driftMaxSpeedAngle = 20f;
        public float rotorRadius = 1f;
        public float zeroTiltRadius = 0.5f;
        public float tiltDegrees = 10f;
        public float movementTilt = 10f;
        public float bankTilt = 10f;
        public float fullHoverAngle = 30f;
        public float minHoverAngle = 60f;
        public float minHoverRatio = 0.5f;
        public float dragStartSpeed = 30f;
        public AnimationCurve dragCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public float dragCurveSpan = 10f;
        public float dragCurveForce = 100f;
        public float dragCurveSlope = 1f;
        public float forcePointScale = 1f;
        public float rotateRatePerFrame = 5f;
        public float rotateRateFastPerFrame = 20f;
        public float tiltAmount = 10f;
        public float tiltRate = 5f;
        public Transform tiltPivot;
        public Transform spinningPivot;
        public int audioLevel = 1;

        private RotorData _rotorData;
        private RotorGraphics _rotorGraphics;

        public RotorData rotorData
        {
            get
            {
                if (_rotorData == null)
                {
                    _rotorData = new RotorData();
                    _rotorData.facingDirection = MovementPartComponentImplementor.FaceOf(transform, transform.up);
                }
                return _rotorData;
            }
        }

        public RotorGraphics rotorGraphics
        {
            get
            {
                if (_rotorGraphics == null)
                {
                    _rotorGraphics = new RotorGraphics();
                    _rotorGraphics.rotateRatePerFrame = rotateRatePerFrame;
                    _rotorGraphics.rotateRateFastPerFrame = rotateRateFastPerFrame;
                    _rotorGraphics.tiltAmount = tiltAmount;
                    _rotorGraphics.tiltRate = tiltRate;
                }
                return _rotorGraphics;
            }
        }

        float IRotorMaxVelocityComponent.maxVelocity { get { return maxVelocity; } }
        float IRotorForceMagnitudeComponent.forceMagnitude { get { return forceMagnitude; } }
        float ICeilingHeightModifierComponent.ceilingHeightModifier { get { return ceilingHeightModifier; } }
        float IMaxCarryMassComponent.maxCarryMass { get { return maxCarryMass; } }
        float IHeightChangeComponent.heightMaxChangeSpeed { get { return heightMaxChangeSpeed; } }
        float IHeightChangeComponent.heightAcceleration { get { return heightAcceleration; } }
        float IStrafeComponent.strafeAcceleration { get { return strafeAcceleration; } }
        float IStrafeComponent.strafeMaxSpeed { get { return strafeMaxSpeed; } }
        float ITurningComponent.turnAcceleration { get { return turnAcceleration; } }
        float ITurningComponent.turnMaxRate { get { return turnMaxRate; } }
        float ITurningComponent.turnTangentalAcceleration { get { return turnTangentalAcceleration; } }
        float ITurningComponent.turnTangentalMaxSpeed { get { return turnTangentalMaxSpeed; } }
        float ILevelingComponent.levelAcceleration { get { return levelAcceleration; } }
        float ILevelingComponent.levelMaxRate { get { return levelMaxRate; } }
        float IDriftComponent.driftAcceleration { get { return driftAcceleration; } }
        float IDriftComponent.driveMaxSpeed { get { return driveMaxSpeed; } }
        float IDriftComponent.driftMaxSpeedAngle { get { return driftMaxSpeedAngle; } }
        float IRotorTiltComponent.rotorRadius { get { return rotorRadius; } }
        float IRotorTiltComponent.zeroTiltRadius { get { return zeroTiltRadius; } }
        float IRotorTiltComponent.tiltDegrees { get { return tiltDegrees; } }
        float IRotorTiltComponent.movementTilt { get { return movementTilt; } }
        float IRotorTiltComponent.bankTilt { get { return bankTilt; } }
        float IRotorTiltComponent.fullHoverAngle { get { return fullHoverAngle; } }
        float IRotorTiltComponent.minHoverAngle { get { return minHoverAngle; } }
        float IRotorTiltComponent.minHoverRatio { get { return minHoverRatio; } }
        float IRotorDragComponent.dragStartSpeed { get { return dragStartSpeed; } }
        AnimationCurve IRotorDragComponent.dragCurve { get { return dragCurve; } }
        float IRotorDragComponent.dragCurveSpan { get { return dragCurveSpan; } }
        float IRotorDragComponent.dragCurveForce { get { return dragCurveForce; } }
        float IRotorDragComponent.dragCurveSlope { get { return dragCurveSlope; } }
        float IForcePointScaleComponent.forcePointScale { get { return forcePointScale; } }
        Transform ITiltPivotTransformComponent.tiltPivot { get { return tiltPivot; } }
        Transform ISpinningPivotTransformComponent.spinningPivot { get { return spinningPivot; } }
        int IRotorAudioLevelComponent.audioLevel { get { return audioLevel; } }
    }
}
