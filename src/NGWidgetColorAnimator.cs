/*
 * Copies AnimColor onto a UIWidget every frame, so changes to AnimColor show on the widget.
 */
using UnityEngine;

public sealed class NGWidgetColorAnimator : MonoBehaviour
{
    public UIWidget TargetWidget;
    public Color AnimColor = Color.white;

    private void Awake()
    {
        // Falls back to a UIWidget on the same GameObject when none is assigned. If neither
        // exists, Update does nothing.
        if (this.TargetWidget == null)
        {
            this.TargetWidget = base.GetComponent<UIWidget>();
        }
    }

    private void Update()
    {
        if (this.TargetWidget != null)
        {
            this.TargetWidget.color = this.AnimColor;
        }
    }
}
