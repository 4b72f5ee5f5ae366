using UnityEngine;

internal sealed class DestroyOnDummyCube : MonoBehaviour
{
}
