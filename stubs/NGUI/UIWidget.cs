// Stand-in for NGUI's UIWidget.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}
