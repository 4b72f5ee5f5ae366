/*
 * Animates a UILabel on a target GameObject as an IEnumerator, so the caller can run it as a Unity
 * coroutine.
 */
using System.Collections;
using UnityEngine;

internal interface ILabelAnimator
{
    IEnumerator AnimateLabel(GameObject target, UILabel label);
}
