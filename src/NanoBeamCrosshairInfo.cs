/*
 * Serializable holder of the GameObject references that make up one crosshair, so they can be
 * assigned as a group.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class NanoBeamCrosshairInfo
{
    public GameObject CrosshairParent;
    public GameObject Default;
    public GameObject Damage;
    public GameObject ShieldHit;
    public GameObject NoFire;
    public GameObject MoveablePart;
    public GameObject RangeIndicator;
}
