using UnityEngine;

namespace Simulation
{
    public abstract class BaseProjectileMonoBehaviour : MonoBehaviour
    {
    }
}
