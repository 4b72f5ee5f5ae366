using System.Collections.Generic;
using Simulation;
using UnityEngine;

internal sealed class LegCollisionSet
{
    private readonly GameObject _machineRoot;
    private readonly List<CubeMechLeg> _legs = new List<CubeMechLeg>();

    public LegCollisionSet(GameObject machineRoot)
    {
        _machineRoot = machineRoot;
    }

    public void absk(CubeMechLeg leg)
    {
        if (!_legs.Contains(leg))
        {
            _legs.Add(leg);
        }
    }

    public void absl(CubeMechLeg leg)
    {
        _legs.Remove(leg);
    }

    public void absr(float deltaSec)
    {
        if (_machineRoot == null || !_machineRoot.activeInHierarchy)
        {
            return;
        }
        for (int i = _legs.Count - 1; i >= 0; i--)
        {
            CubeMechLeg leg = _legs[i];
            if (leg == null || leg.T == null)
            {
                _legs.RemoveAt(i);
                continue;
            }
            leg.UpdateCachedValues();
        }
    }
}
