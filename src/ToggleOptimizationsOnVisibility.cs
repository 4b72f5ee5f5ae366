using UnityEngine;

internal sealed class ToggleOptimizationsOnVisibility : MonoBehaviour, IVisibilityToggle
{
    private bool _isVisible = true;

    public void SetVisible(bool visible)
    {
        _isVisible = visible;
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = visible;
        }
    }

    public bool IsVisible()
    {
        return _isVisible;
    }
}
