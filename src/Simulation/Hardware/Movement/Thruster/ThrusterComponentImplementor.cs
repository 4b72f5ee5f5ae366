using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
    internal sealed class ThrusterComponentImplementor : MonoBehaviour, ICubeInputComponent, IFacingDirectionComponent, IThrusterForceComponent,
        IThrusterVelocityComponent, IInputReceivedComponent, ITurningThrusterInputComponent, IVerticalOrientationThrusterCountComponent,
        IVerticalStrafingEnabledComponent, IThrusterParticleEffectsComponent, IMovementStoppingParamsComponent
    {
        public float force = 100f;
        public float maxVelocity = 20f;
        public bool verticalStrafingEnabled;
        public float stoppingDampingScale = 0.5f;
        public float slowingDampingScale = 0.1f;
        public ParticleSystem[] particleSystems = new ParticleSystem[0];

        private CubeInput _cubeInput;
        private bool[] _particlePlaying;
        private bool _received;
        private bool _turningReceived;

        public CubeInput cubeInput
        {
            get
            {
                if (_cubeInput == null)
                {
                    _cubeInput = GetComponent<CubeInput>();
                }
                return _cubeInput;
            }
        }

        public CubeFace legacyDirection { get { return MovementPartComponentImplementor.FaceOf(transform, transform.forward); } }

        public CubeFace actualDirection { get { return legacyDirection; } }

        public CubeFace pitchDirection { get { return legacyDirection; } }

        public bool[] particlePlaying
        {
            get
            {
                if (_particlePlaying == null)
                {
                    _particlePlaying = new bool[particleSystems.Length];
                }
                return _particlePlaying;
            }
        }

        public int numUpThrusters { get; set; }
        public int numDownThrusters { get; set; }

        bool IInputReceivedComponent.received { get { return _received; } set { _received = value; } }
        bool ITurningThrusterInputComponent.received { get { return _turningReceived; } set { _turningReceived = value; } }
        float IThrusterForceComponent.force { get { return force; } }
        float IThrusterVelocityComponent.maxVelocity { get { return maxVelocity; } }
        bool IVerticalStrafingEnabledComponent.verticalStrafingEnabled { get { return verticalStrafingEnabled; } }
        ParticleSystem[] IThrusterParticleEffectsComponent.particleSystems { get { return particleSystems; } }
        float IMovementStoppingParamsComponent.stoppingDampingScale { get { return stoppingDampingScale; } }
        float IMovementStoppingParamsComponent.slowingDampingScale { get { return slowingDampingScale; } }
    }
}
