using UnityEngine;

namespace Simulation
{
    public sealed class FusionShieldCollider : MonoBehaviour
    {
    }
}
