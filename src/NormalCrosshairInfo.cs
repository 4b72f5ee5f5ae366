/*
 * A serializable set of GameObject references for crosshair parts, shown as a nested group in the
 * Unity inspector.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class NormalCrosshairInfo
{
    public GameObject CrosshairParent;
    public GameObject Default;
    public GameObject Damage;
    public GameObject ShieldHit;
    public GameObject NoFire;
    public GameObject MoveablePart;
}
