using System;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class PingInputEngine : IEngine
{
    private const float PingRayLength = 1000f;

    private readonly bool[] _wasPressed = new bool[3];
    private IPingTypeComponent _pingTypeView;

    [Inject]
    internal PingEvent Pings { private get; set; }

    [Inject]
    internal ITargetRegistry Targets { private get; set; }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(CharacterInputComponent3), typeof(IPingTypeComponent) };
    }

    public void Add(IComponent component)
    {
        if (component is CharacterInputComponent3)
        {
            (component as CharacterInputComponent3).AddCharacterInputListener(OnInput);
        }
        else if (component is IPingTypeComponent)
        {
            _pingTypeView = component as IPingTypeComponent;
        }
    }

    public void Remove(IComponent component)
    {
        if (component is CharacterInputComponent3)
        {
            (component as CharacterInputComponent3).RemoveCharacterInputListener(OnInput);
        }
        else if (component == _pingTypeView)
        {
            _pingTypeView = null;
        }
    }

    private void OnInput(InputCharacterData input)
    {
        HandleAxis(input.data[(int)CharacterInputAxis.MAP_PING_DANGER] > 0f, 0, PingType.DANGER);
        HandleAxis(input.data[(int)CharacterInputAxis.MAP_PING_MOVE_HERE] > 0f, 1, PingType.MOVE_HERE);
        HandleAxis(input.data[(int)CharacterInputAxis.MAP_PING_GOING_HERE] > 0f, 2, PingType.GOING_HERE);
    }

    private void HandleAxis(bool pressed, int slot, PingType pingType)
    {
        bool wasPressed = _wasPressed[slot];
        _wasPressed[slot] = pressed;
        if (!pressed || wasPressed)
        {
            return;
        }

        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }

        RaycastHit hit;
        Ray ray = new Ray(camera.transform.position, camera.transform.forward);
        if (!Physics.Raycast(ray, out hit, PingRayLength, LayerMasks.LayerMask04))
        {
            return;
        }

        if (_pingTypeView != null)
        {
            _pingTypeView.SelectPingType(true, pingType);
        }
        Pings.RaisePing(hit.point, pingType, Targets.GetLocalPlayerId());
    }
}
