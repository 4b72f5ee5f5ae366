// Stand-in for NGUI's UIButton.
using UnityEngine;

public class UIButton : UIButtonColor
{
}
