using System;
using UnityEngine;

internal sealed class TeleportEvents
{
    private Action<int, Vector3> _teleported;

    public void AddTeleportListener(Action<int, Vector3> listener)
    {
        _teleported += listener;
    }

    public void RemoveTeleportListener(Action<int, Vector3> listener)
    {
        _teleported -= listener;
    }

    public void NotifyTeleported(int machineId, Vector3 destination)
    {
        if (_teleported != null)
        {
            _teleported(machineId, destination);
        }
    }
}
