// Stand-in for NGUI's UIInput.
using UnityEngine;

public class UIInput : MonoBehaviour
{
}
