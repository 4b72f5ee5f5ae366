/*
 * Exposes one read-only CubeInput value, cubeInput, for a movement part.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement
{
    public interface ICubeInputComponent
    {
        CubeInput cubeInput { get; }
    }
}
