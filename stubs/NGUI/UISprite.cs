// Stand-in for NGUI's UISprite: a widget holding the name of the atlas sprite it shows and how much of it is filled.
using UnityEngine;

public class UISprite : UIWidget
{
    private string _spriteName = string.Empty;
    private float _fillAmount = 1f;

    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value ?? string.Empty; }
    }

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}
