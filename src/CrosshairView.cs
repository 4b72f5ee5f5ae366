using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class CrosshairView
{
    private readonly List<GameObject> _targets = new List<GameObject>();
    private Action<bool> _onCubeHit;

    public Vector3 aimPoint { get; private set; }
    public int lockState { get; private set; }
    public float accuracyModifier { get; private set; }
    public bool allyHit { get; private set; }

    public IList<GameObject> targets
    {
        get { return _targets.AsReadOnly(); }
    }

    public void OnCrosshairMessage(Action<bool> onCubeHit)
    {
        _onCubeHit += onCubeHit;
    }

    public void UnregisterOnCrosshairMessage(Action<bool> onCubeHit)
    {
        _onCubeHit -= onCubeHit;
    }

    public void ShowHitMarker(bool shieldHit, bool enemyHit)
    {
        if (_onCubeHit != null)
        {
            _onCubeHit(shieldHit);
        }
    }

    public void TriggerHitMarker(bool shieldHit, bool enemyHit)
    {
        ShowHitMarker(shieldHit, enemyHit);
    }

    public void SetAimPoint(Vector3 point)
    {
        aimPoint = point;
    }

    public void SetLockState(int state)
    {
        lockState = state;
    }

    public void SetAccuracyModifier(float modifier)
    {
        accuracyModifier = modifier;
    }

    public void SetAllyHit(bool hit)
    {
        allyHit = hit;
    }

    public void AddTarget(GameObject target)
    {
        if (_targets.Contains(target) == false)
        {
            _targets.Add(target);
        }
    }
}
