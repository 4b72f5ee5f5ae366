using UnityEngine;

internal sealed class SpottedMarkerView : MonoBehaviour
{
    private float _remaining;

    public void Show(float duration)
    {
        _remaining = duration;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (_remaining <= 0f)
        {
            return;
        }
        _remaining -= Time.deltaTime;
        if (_remaining <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
