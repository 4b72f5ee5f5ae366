/*
 * Holds two settable floats: tesla damage and tesla charges.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface ITeslaDamageStats
    {
        float teslaDamage { get; set; }
        float teslaCharges { get; set; }
    }
}
