// Stand-in for NGUI's UIButtonColor.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
}
