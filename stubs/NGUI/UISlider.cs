// Stand-in for NGUI's UISlider: a bar holding its value between 0 and 1, firing onChange when it changes; ForceUpdate shows the value on its foreground sprite's fill.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public UIWidget foregroundWidget;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float _value = 1f;

    public float value
    {
        get { return _value; }
        set
        {
            float changed = Mathf.Clamp01(value);
            if (changed == _value)
            {
                return;
            }
            _value = changed;
            ForceUpdate();
            EventDelegate.Execute(onChange);
        }
    }

    public void ForceUpdate()
    {
        UISprite sprite = foregroundWidget as UISprite;
        if (sprite != null)
        {
            sprite.fillAmount = _value;
        }
    }
}
