/*
 * Lets a fade system read and write the alpha of this object's UIPanel, along with a fade speed
 * set in the inspector.
 */
using Svelto.ES.Legacy;
using UnityEngine;

public class HUDFadeAwayComponent : MonoBehaviour, IComponent, IFadeGuiElementsComponent
{
    private UIPanel _panel;

    [SerializeField]
    private float fadeAwaySpeed = 2.0f;

    void Start()
    {
        _panel = GetComponent<UIPanel>();
    }

    public float GetFadeAwaySpeed()
    {
        return fadeAwaySpeed;
    }

    public float GetCurrentAlpha()
    {
        // Returns 1 until Start has found a panel, so an element with no panel yet counts as fully
        // visible.
        if (_panel != null)
        {
            return _panel.alpha;
        }
        return 1;
    }

    public void SetCurrentAlpha(float alpha)
    {
        // Needs Start to have run and a UIPanel on the object; otherwise _panel is null.
        _panel.alpha = alpha;
    }
}
