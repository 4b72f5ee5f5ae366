using System;
using System.Collections.Generic;
using Fabric;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Ticker;
using UnityEngine;

internal sealed class PingAudioEngine : PingListenerEngine, IEngine, ITickable
{
    private readonly Queue<GameObject> _spawned = new Queue<GameObject>();

    public Type[] AcceptedComponents()
    {
        return new Type[0];
    }

    public void Add(IComponent component)
    {
    }

    public void Remove(IComponent component)
    {
    }

    public void Tick(float deltaSec)
    {
        while (_spawned.Count > 0)
        {
            GameObject pingObject = _spawned.Dequeue();
            if (pingObject == null)
            {
                continue;
            }

            EventTrigger trigger = pingObject.GetComponent<EventTrigger>();
            if (trigger != null)
            {
                EventManager.Instance.PostEvent(trigger._eventName, EventAction.PlaySound, null, pingObject);
            }
        }
    }

    protected override void OnPingSpawned(GameObject pingObject, PingType pingType, int senderId)
    {
        _spawned.Enqueue(pingObject);
    }
}
