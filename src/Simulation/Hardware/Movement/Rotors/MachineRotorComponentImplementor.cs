using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    internal sealed class MachineRotorComponentImplementor : MonoBehaviour, IRigidBodyComponent, ICacheUpdateComponent, IFunctionalsEnabledComponent,
        IForceOffsetComponent, IRotorInputComponent, IInputWrapperComponent, IRotorPowerValueComponent, IAudioLiftingLoweringComponent, ITimerComponent,
        IRotorsGroundedComponent, IMachineTiltComponent, IMachineDriftComponent, IAverageMovementValuesComponent, IRobotHeightComponent, IMassComponent,
        ILocalCOMComponent, IMovementStoppingParamsComponent
    {
        public float powerChangeRate = 2f;
        public float stoppingDampingScale = 0.5f;
        public float slowingDampingScale = 0.1f;

        private Rigidbody _rb;
        private IMachineControl _inputWrapper;

        public Rigidbody rb
        {
            get
            {
                if (_rb == null)
                {
                    _rb = GetComponent<Rigidbody>();
                }
                return _rb;
            }
        }

        public IMachineControl inputWrapper
        {
            get
            {
                if (_inputWrapper == null)
                {
                    _inputWrapper = GetComponent<IMachineControl>();
                }
                return _inputWrapper;
            }
        }

        public bool isEnabled { get { return isActiveAndEnabled; } }

        public bool updateRequired { get; set; }
        public Vector3 localForceOffset { get; set; }
        public bool inputRise { get; set; }
        public bool inputLower { get; set; }
        public bool inputRight { get; set; }
        public bool inputLeft { get; set; }
        public bool inputForward { get; set; }
        public bool inputBack { get; set; }
        public float currentPower { get; set; }
        public float power { get; set; }
        public bool lifting { get; set; }
        public bool lowering { get; set; }
        public float timer { get; set; }
        public bool grounded { get; set; }
        public bool prevDescending { get; set; }
        public Vector3 prevPosition { get; set; }
        public Vector3 localMovementTilt { get; set; }
        public Vector3 targetLocalTilt { get; set; }
        public Vector3 localBalanceTilt { get; set; }
        public Vector3 targetLocalDrift { get; set; }
        public float targetDriftSpeed { get; set; }
        public float avgCeilingHeightModifier { get; set; }
        public float maxCarryingMass { get; set; }
        public float avgMaxHeightChangeSpeed { get; set; }
        public float avgHeightAcceleration { get; set; }
        public float avgStrafeAcceleration { get; set; }
        public float avgStrafeMaxSpeed { get; set; }
        public float avgTurnAcceleration { get; set; }
        public float avgTurnMaxRate { get; set; }
        public float avgTurnTangentalAcceleration { get; set; }
        public float avgTurnTangentalMaxSpeed { get; set; }
        public float avgLevelAcceleration { get; set; }
        public float avgLevelRate { get; set; }
        public float avgDriftAcceleration { get; set; }
        public float avgDriveMaxSpeed { get; set; }
        public float avgDriftMaxSpeedAngle { get; set; }
        public float avgRotorSize { get; set; }
        public float avgZeroTiltSize { get; set; }
        public float avgTilt { get; set; }
        public float avgMovementTilt { get; set; }
        public float avgBankTilt { get; set; }
        public float avgFullHoverAngle { get; set; }
        public float avgMinHoverAngle { get; set; }
        public float avgMinHoverRatio { get; set; }
        public float avgHoverRadiusSqr { get; set; }
        public Vector3 avgForcePos { get; set; }
        public float robotHeight { get; set; }
        public float mass { get; set; }
        public float modifiedMass { get; set; }
        public Vector3 localCOM { get; set; }

        float IRotorPowerValueComponent.powerChangeRate { get { return powerChangeRate; } }
        float IMovementStoppingParamsComponent.stoppingDampingScale { get { return stoppingDampingScale; } }
        float IMovementStoppingParamsComponent.slowingDampingScale { get { return slowingDampingScale; } }
    }
}
