// Stand-in for NGUI's UIEventListener.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
}
