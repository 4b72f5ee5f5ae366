using UnityEngine;

internal sealed class CollisionAudio : MonoBehaviour
{
}
