using UnityEngine;

internal sealed class ChatFlasher : MonoBehaviour
{
    public UILabel label;
    public UIWidget background;
    public Color flashColor = Color.white;
    public float flashPeriod = 0.5f;

    private Color _normalColor = Color.gray;
    private bool _flashing;
    private float _elapsed;

    public bool IsFlashing()
    {
        return _flashing;
    }

    public void ShouldFlash(bool flash)
    {
        _flashing = flash;
        _elapsed = 0f;
        ApplyColor(_normalColor);
    }

    public void SetLabel(string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    public void SetNormalColor(Color color)
    {
        _normalColor = color;
        if (!_flashing)
        {
            ApplyColor(color);
        }
    }

    private void Update()
    {
        if (!_flashing)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        bool highlighted = ((int)(_elapsed / flashPeriod)) % 2 == 0;
        ApplyColor(highlighted ? flashColor : _normalColor);
    }

    private void ApplyColor(Color color)
    {
        if (background != null)
        {
            background.color = color;
        }
    }
}
