/*
 * Holds two settable flags: whether an ally was hit and whether the target can be healed.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface INanoCanHealComponent
    {
        bool hitAlly { get; set; }
        bool canHealTarget { get; set; }
    }
}
