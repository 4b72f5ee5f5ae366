using UnityEngine;

internal sealed class PlatoonBlocker : MonoBehaviour
{
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
