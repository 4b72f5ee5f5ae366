using System;
using System.Runtime.CompilerServices;
using Simulation;
using UnityEngine;

sealed class PingRelay
{
    Action<GameObject, PingType, int> _onPing;

    public PingRelay()
    {
        _onPing = (target, pingType, playerId) => { };
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPingListener(Action<GameObject, PingType, int> listener)
    {
        _onPing += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePingListener(Action<GameObject, PingType, int> listener)
    {
        _onPing -= listener;
    }

    public void RaisePing(GameObject target, PingType pingType, int playerId)
    {
        _onPing(target, pingType, playerId);
    }
}
