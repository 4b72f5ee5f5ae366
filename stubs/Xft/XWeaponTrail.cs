// Stand-in for Xft's XWeaponTrail: a weapon-trail effect component that the code enables and disables; no trail is drawn.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
    }
}
