/*
 * Per-rotor state with no behaviour of its own: flags, a facing face, an X input flip flag, and
 * previous positions and velocities in local and world space, all starting at zero.
 */
using UnityEngine;
using Svelto.ES;

namespace Simulation.Hardware.Movement.Rotors
{
    /// <summary>
    /// Data required to flip the direction of a rotor if it's flying sideways.
    /// </summary>
    public sealed class RotorData
    {
        public bool initialised;
        public bool hoveringRotor;
        public CubeFace facingDirection;
        public bool xInputFlipped;
        public Vector3 prevLocalPos = Vector3.zero;
        public Vector3 localVel = Vector3.zero;
        public Vector3 prevWorldPos = Vector3.zero;
        public Vector3 worldVel = Vector3.zero;
    }
}
