/*
 * Exposes read-only rotor drag settings: a start speed, a Unity AnimationCurve, and span, force
 * and slope floats that go with that curve.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IRotorDragComponent
    {
        float dragStartSpeed { get; }
        AnimationCurve dragCurve { get; }
        float dragCurveSpan { get; }
        float dragCurveForce { get; }
        float dragCurveSlope { get; }
    }
}
