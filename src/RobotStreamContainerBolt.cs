using System;
using System.Collections.Generic;
using Bolt;
using UdpKit;
using UnityEngine;

internal sealed class RobotStreamContainerBolt : MonoBehaviour
{
    public const string RobotMotionChannel = "RobotMotion";

    private readonly Dictionary<string, Action<BoltConnection, UdpStreamData>> _channels = new Dictionary<string, Action<BoltConnection, UdpStreamData>>();

    public void Register(string channel, Action<BoltConnection, UdpStreamData> handler)
    {
        Action<BoltConnection, UdpStreamData> handlers;
        _channels.TryGetValue(channel, out handlers);
        _channels[channel] = handlers + handler;
    }

    public void Unregister(string channel, Action<BoltConnection, UdpStreamData> handler)
    {
        Action<BoltConnection, UdpStreamData> handlers;
        if (_channels.TryGetValue(channel, out handlers))
        {
            _channels[channel] = handlers - handler;
        }
    }

    public void StreamDataReceived(string channel, BoltConnection connection, UdpStreamData data)
    {
        Action<BoltConnection, UdpStreamData> handlers;
        if (_channels.TryGetValue(channel, out handlers) && handlers != null)
        {
            handlers(connection, data);
        }
    }
}
