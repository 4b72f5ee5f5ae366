using System.Collections.Generic;
using Rewired;

sealed partial class RewiredInputProvider
{
    ButtonReassignData CreateReassignmentData(ControllerMap map, InputAction action, Pole pole)
    {
        var elementMaps = new List<ActionElementMap>();
        if (map != null)
        {
            foreach (var elementMap in map.GetElementMapsWithAction(action.id))
            {
                if (elementMap.axisContribution == pole)
                    elementMaps.Add(elementMap);
            }
        }
        return new ButtonReassignData(action.id, action.descriptiveName, pole, elementMaps, map, action.type, false);
    }
}
