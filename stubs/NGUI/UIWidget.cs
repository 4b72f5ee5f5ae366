// Stand-in for NGUI's UIWidget: a drawable element holding its colour, alpha and height; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private Color _color = Color.white;
    private int _height = 100;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public float alpha
    {
        get { return _color.a; }
        set
        {
            Color changed = _color;
            changed.a = value;
            _color = changed;
        }
    }

    public int height
    {
        get { return _height; }
        set { _height = value < 2 ? 2 : value; }
    }
}
