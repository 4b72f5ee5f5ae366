using UnityEngine;

internal sealed class MechLegEffects : MonoBehaviour
{
}
