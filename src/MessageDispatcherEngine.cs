using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class MessageDispatcherEngine : PingListenerEngine, IEngine
{
    private readonly List<IPingMessageDisplayerComponent> _displayers = new List<IPingMessageDisplayerComponent>();

    [Inject]
    internal IMatchState PlayerNames { private get; set; }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IPingMessageDisplayerComponent) };
    }

    public void Add(IComponent component)
    {
        _displayers.Add(component as IPingMessageDisplayerComponent);
    }

    public void Remove(IComponent component)
    {
        _displayers.Remove(component as IPingMessageDisplayerComponent);
    }

    protected override void OnPingSpawned(GameObject pingObject, PingType pingType, int senderId)
    {
        string senderName = PlayerNames.GetPlayerName(senderId);
        for (int i = 0; i < _displayers.Count; i++)
        {
            _displayers[i].ShowPingMessage(senderName, pingType);
        }
    }
}
