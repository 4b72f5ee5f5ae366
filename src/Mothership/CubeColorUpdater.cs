using UnityEngine;

namespace Mothership
{
    internal sealed class CubeColorUpdater : MonoBehaviour
    {
    }
}
