using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public sealed class RotorGraphics
    {
        public float rotateRatePerFrame;
        public float rotateRateFastPerFrame;
        public float rotateRandomScale = 1f;
        public float tiltAmount;
        public float tiltRate;
        public Quaternion currentTilt = Quaternion.identity;
        public Transform groundEffect;
        public float effectDistance;
        public Vector3 effectRotation;
        public bool groundEffectHidden;
        public ParticleSystem[] particleSystems = new ParticleSystem[0];
    }
}
