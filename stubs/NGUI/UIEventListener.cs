// Stand-in for NGUI's UIEventListener: a component turning the UI messages its object receives (OnSelect) into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public BoolDelegate onSelect;

    internal void OnSelect(bool selected)
    {
        onSelect?.Invoke(gameObject, selected);
    }
}
