using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using UnityEngine;

internal sealed class WheelEngine : SingleNodeEngine<WheelColliderNode>
{
    private readonly Dictionary<int, List<WheelCollider>> _collidersByNode = new Dictionary<int, List<WheelCollider>>();

    protected override void Add(WheelColliderNode node)
    {
        if (_collidersByNode.ContainsKey(node.ID))
        {
            return;
        }
        WheelColliderData[] wheelData = node.wheelColliderComponent.wheelData;
        List<WheelCollider> colliders = new List<WheelCollider>();
        List<IWheelColliderInfo> listeners = new List<IWheelColliderInfo>();
        for (int i = 0; i < wheelData.Length; i++)
        {
            WheelColliderData data = wheelData[i];
            if (data == null || data.wheelObj == null)
            {
                continue;
            }
            colliders.Add(CreateCollider(data));
            Transform root = data.cubeRoot != null ? data.cubeRoot : data.wheelObj;
            IWheelColliderInfo[] infos = root.GetComponentsInChildren<IWheelColliderInfo>(true);
            for (int j = 0; j < infos.Length; j++)
            {
                infos[j].SetWheelColliderInfo(data);
                if (!listeners.Contains(infos[j]))
                {
                    listeners.Add(infos[j]);
                }
            }
        }
        _collidersByNode.Add(node.ID, colliders);
        for (int i = 0; i < listeners.Count; i++)
        {
            listeners[i].WheelColliderActivated();
        }
    }

    protected override void Remove(WheelColliderNode node)
    {
        List<WheelCollider> colliders;
        if (!_collidersByNode.TryGetValue(node.ID, out colliders))
        {
            return;
        }
        for (int i = 0; i < colliders.Count; i++)
        {
            if (colliders[i] != null)
            {
                Object.Destroy(colliders[i].gameObject);
            }
        }
        _collidersByNode.Remove(node.ID);
    }

    private static WheelCollider CreateCollider(WheelColliderData data)
    {
        GameObject colliderObject = new GameObject("WheelCollider");
        colliderObject.transform.parent = data.wheelObj;
        colliderObject.transform.localPosition = Vector3.zero;
        colliderObject.transform.localRotation = Quaternion.identity;
        WheelCollider wheelCollider = colliderObject.AddComponent<WheelCollider>();
        wheelCollider.radius = data.radius;
        return wheelCollider;
    }
}
