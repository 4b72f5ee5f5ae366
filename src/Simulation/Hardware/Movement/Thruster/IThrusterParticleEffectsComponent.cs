/*
 * Pairs Unity ParticleSystems with a bool array of playing flags, both getter-only.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
    public interface IThrusterParticleEffectsComponent
    {
        ParticleSystem[] particleSystems { get; }
        bool[] particlePlaying { get; }
    }
}
