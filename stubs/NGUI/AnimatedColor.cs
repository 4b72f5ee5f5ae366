// Stand-in for NGUI's AnimatedColor: a colour that an animation drives, copied each frame onto the widget beside it.
using UnityEngine;

public class AnimatedColor : MonoBehaviour
{
    public Color color = Color.white;

    private UIWidget _widget;

    private void OnEnable()
    {
        _widget = GetComponent<UIWidget>();
        LateUpdate();
    }

    private void LateUpdate()
    {
        if (_widget != null)
        {
            _widget.color = color;
        }
    }
}
