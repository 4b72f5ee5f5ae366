using UnityEngine;

internal sealed class SpawningPoint : MonoBehaviour
{
    public bool isOutsideFusionShield;
}
