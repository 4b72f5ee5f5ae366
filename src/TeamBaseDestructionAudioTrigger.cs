using System.Collections.Generic;
using UnityEngine;

internal sealed class TeamBaseDestructionAudioTrigger
{
    private readonly Dictionary<int, GameObject> _baseCubes = new Dictionary<int, GameObject>();

    public void AddBase(int teamId, GameObject baseCube)
    {
        _baseCubes[teamId] = baseCube;
    }
}
