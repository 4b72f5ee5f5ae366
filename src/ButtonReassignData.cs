using System.Collections.Generic;
using Rewired;

internal sealed class ButtonReassignData
{
    public readonly int actionId;
    public readonly string actionName;
    public readonly Pole pole;
    public readonly List<ActionElementMap> elementMaps;
    public readonly ControllerMap controllerMap;
    public readonly InputActionType actionType;
    public readonly bool useCustomUX;

    public ButtonReassignData(int actionId, string actionName, Pole pole, IEnumerable<ActionElementMap> elementMaps, ControllerMap controllerMap, InputActionType actionType, bool useCustomUX)
    {
        this.actionId = actionId;
        this.actionName = actionName;
        this.pole = pole;
        this.elementMaps = elementMaps != null ? new List<ActionElementMap>(elementMaps) : new List<ActionElementMap>();
        this.controllerMap = controllerMap;
        this.actionType = actionType;
        this.useCustomUX = useCustomUX;
    }
}
