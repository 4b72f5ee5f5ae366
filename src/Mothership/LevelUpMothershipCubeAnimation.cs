using UnityEngine;

namespace Mothership
{
    public sealed class LevelUpMothershipCubeAnimation : MonoBehaviour
    {
    }
}
