using UnityEngine;

internal sealed class LocalPlayerRigidbody : MonoBehaviour
{
    public Rigidbody rb;
}
