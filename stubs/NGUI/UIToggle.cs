// Stand-in for NGUI's UIToggle.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
}
