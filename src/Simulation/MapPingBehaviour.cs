using UnityEngine;

namespace Simulation
{
    public sealed class MapPingBehaviour : MonoBehaviour
    {
    }
}
