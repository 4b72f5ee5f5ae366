using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

sealed class WeaponCameraEngine : INodesEngine, ITickable
{
    const float ZoomSpeed = 8f;

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(ShootingAfterEffectsNode), typeof(MachineInputNode) };
    }

    public void Add(INode node)
    {
        if (node is ShootingAfterEffectsNode)
        {
            ShootingAfterEffectsNode weapon = (ShootingAfterEffectsNode)node;
            if (weapon.weaponOwner.weaponOwnedByMe)
            {
                _localWeapons[weapon.ID] = weapon;
            }
        }
        else if (node is MachineInputNode)
        {
            MachineInputNode input = (MachineInputNode)node;
            if (input.ownerComponent.ownedByMe)
            {
                _localInput = input;
            }
        }
    }

    public void Remove(INode node)
    {
        if (node is ShootingAfterEffectsNode)
        {
            _localWeapons.Remove(((ShootingAfterEffectsNode)node).ID);
        }
        else if (node == _localInput)
        {
            _localInput = null;
        }
    }

    public void Tick(float deltaSec)
    {
        if (_localInput == null)
        {
            return;
        }

        bool zoomRequested = _localInput.machineInput.fire2 > 0f;
        float targetFov = -1f;

        foreach (ShootingAfterEffectsNode weapon in _localWeapons.Values)
        {
            IZoomComponent zoom = weapon.zoomedComponent;
            zoom.isZoomed = zoomRequested && zoom.canZoom;
            if (zoom.isZoomed && weapon.transformComponent.T.gameObject.activeInHierarchy)
            {
                targetFov = zoom.zoomedFov;
            }
        }

        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }

        if (_defaultFov < 0f)
        {
            _defaultFov = camera.fieldOfView;
        }

        float fov = targetFov > 0f ? targetFov : _defaultFov;
        camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, fov, Mathf.Clamp01(deltaSec * ZoomSpeed));
    }

    readonly Dictionary<int, ShootingAfterEffectsNode> _localWeapons = new Dictionary<int, ShootingAfterEffectsNode>();
    MachineInputNode _localInput;
    float _defaultFov = -1f;
}
