using UnityEngine;

internal sealed class ToggleScriptsOnVisibility : MonoBehaviour, IVisibilityToggle
{
    private ScriptsOnVisibilitySettings _settings;
    private bool _isVisible = true;

    public void SetSettings(ScriptsOnVisibilitySettings settings)
    {
        _settings = settings;
        SetVisible(_isVisible);
    }

    public void SetVisible(bool visible)
    {
        _isVisible = visible;
        if (_settings == null)
        {
            return;
        }
        for (int i = 0; i < _settings.scripts.Length; i++)
        {
            if (_settings.scripts[i] != null)
            {
                _settings.scripts[i].enabled = visible;
            }
        }
    }

    public bool IsVisible()
    {
        return _isVisible;
    }
}
