// Stand-in for NGUI's UIButtonColor: the base of buttons, naming the states (normal, hover, pressed, disabled) a button shows.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }
}
