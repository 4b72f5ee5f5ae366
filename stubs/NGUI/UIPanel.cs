// Stand-in for NGUI's UIPanel: the container of widgets, holding the alpha that fades all of them.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    private float _alpha = 1f;

    public float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }
}
