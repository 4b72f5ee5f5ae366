// Stand-in for UWebKit's UWKCore: the web-kit's scene object; it runs no browser.
using UnityEngine;

public class UWKCore : MonoBehaviour
{
}
