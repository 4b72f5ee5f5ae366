// Stand-in for NGUI's UITexture: a widget holding the texture that it shows.
using UnityEngine;

public class UITexture : UIWidget
{
    private Texture _mainTexture;

    public Texture mainTexture
    {
        get { return _mainTexture; }
        set { _mainTexture = value; }
    }
}
