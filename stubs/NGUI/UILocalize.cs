// Stand-in for NGUI's UILocalize.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
}
