/*
 * Builds input-binding data for the first Rewired player. It lists names of mouse and joystick
 * axes and buttons, builds reassignment entries per action for the keyboard, gamepad and mouse
 * maps, and maps the game's input types to Rewired controller types. In the button lists each axis
 * element becomes two entries, one per direction, while other elements give one entry. Both
 * AddElementMap overloads append three entries in keyboard, gamepad, mouse order, each keyed by
 * the map's count at the time it is added.
 */
using System.Collections.Generic;
using Rewired;
using Svelto.DataStructures;

sealed partial class RewiredInputProvider
{
    /// <summary>
    /// Lists the mouse axis element names in the order Rewired reports them.
    /// </summary>
    public FasterList<string> GetMouseAxisNames()
    {
        var player = ReInput.players.GetPlayer(0);
        var dropdownList = new FasterList<string>();
        for (var i = 0; i < player.controllers.Mouse.AxisElementIdentifiers.Count; i++)
        {
            dropdownList.Add(player.controllers.Mouse.AxisElementIdentifiers[i].name);
        }

        return dropdownList;
    }

    /// <summary>
    /// Example: an axis element named X yields X(pos) and X(neg), while a button named Left yields
    /// Left.
    /// </summary>
    public FasterList<string> GetMouseButtonNames()
    {
        var player = ReInput.players.GetPlayer(0);
        var dropdownList = new FasterList<string>();
        for (var i = 0; i < player.controllers.Mouse.ElementIdentifiers.Count; i++)
        {
            if (player.controllers.Mouse.ElementIdentifiers[i].elementType ==
                ControllerElementType.Axis)
            {
                dropdownList.Add(player.controllers.Mouse.ElementIdentifiers[i].name + "(pos)");
                dropdownList.Add(player.controllers.Mouse.ElementIdentifiers[i].name + "(neg)");
            }
            else
            {
                dropdownList.Add(player.controllers.Mouse.ElementIdentifiers[i].name);
            }
        }

        return dropdownList;
    }

    /// <summary>
    /// Names from all connected joysticks are joined in joystick order, so the same name can appear
    /// more than once.
    /// </summary>
    public FasterList<string> GetJoystickAxisNames()
    {
        var player = ReInput.players.GetPlayer(0);

        var dropdownList = new FasterList<string>();
        for (var i = 0; i < player.controllers.Joysticks.Count; i++)
        {
            for (var j = 0; j < player.controllers.Joysticks[i].AxisElementIdentifiers.Count; j++)
            {
                dropdownList.Add(player.controllers.Joysticks[i].AxisElementIdentifiers[j].name);
            }
        }

        return dropdownList;
    }

    /// <summary>
    /// Same split as GetMouseButtonNames, applied to every element of every joystick.
    /// </summary>
    public FasterList<string> GetJoystickButtonNames()
    {
        var player = ReInput.players.GetPlayer(0);

        var dropdownList = new FasterList<string>();
        for (var i = 0; i < player.controllers.Joysticks.Count; i++)
        {
            for (var j = 0; j < player.controllers.Joysticks[i].ElementIdentifiers.Count; j++)
            {
                if (player.controllers.Joysticks[i].ElementIdentifiers[j].elementType ==
                    ControllerElementType.Axis)
                {
                    dropdownList.Add(player.controllers.Joysticks[i].ElementIdentifiers[j].name +
                                     "(pos)");
                    dropdownList.Add(
                        player.controllers.Joysticks[i].ElementIdentifiers[j].name + "(neg)");
                }
                else
                {
                    dropdownList.Add(player.controllers.Joysticks[i].ElementIdentifiers[j].name);
                }
            }
        }

        return dropdownList;
    }

    /// <summary>
    /// Returns the first map with the given tag in category 0 for that controller type; callers
    /// must handle null, as CreateReassignmentData does.
    /// </summary>
    ControllerMap GetControllerMap(ControllerType controllerType, string controllerTag)
    {
        var player = ReInput.players.GetPlayer(0);
        return player.controllers.maps.GetFirstMapInCategory(controllerType, 0, controllerTag);
    }

    void AddElementMap(ref ButtonActionMap buttonActionMap, ControllerMap keyboardMap, ControllerMap gamepadMap,
                              ControllerMap mouseMap, InputAction action, bool hasCustomUX)
    {
        var keyboardElement = CreateReassignmentData(keyboardMap, action, hasCustomUX);
        var gamepadElement = CreateReassignmentData(gamepadMap, action, hasCustomUX);
        var mouseElement = CreateReassignmentData(mouseMap, action, hasCustomUX);
        
        // Each key is the map's count before the add, so an empty map receives keys 0, 1 and 2,
        // and the next call adds 3, 4 and 5.
        buttonActionMap.map.Add(buttonActionMap.map.Count, keyboardElement);
        buttonActionMap.map.Add(buttonActionMap.map.Count, gamepadElement);
        buttonActionMap.map.Add(buttonActionMap.map.Count, mouseElement);
    }

    void AddElementMap(ref ButtonActionMap buttonActionMap, ControllerMap keyboardMap, ControllerMap gamepadMap,
                              ControllerMap mouseMap, InputAction action, Pole pole)
    {
        // Same as the other overload, but passes the given pole to the reassignment data instead
        // of the custom-UX flag.
        var keyboardElement = CreateReassignmentData(keyboardMap, action, pole);
        var gamepadElement = CreateReassignmentData(gamepadMap, action, pole);
        var mouseElement = CreateReassignmentData(mouseMap, action, pole);
        
        buttonActionMap.map.Add(buttonActionMap.map.Count, keyboardElement);
        buttonActionMap.map.Add(buttonActionMap.map.Count, gamepadElement);
        buttonActionMap.map.Add(buttonActionMap.map.Count, mouseElement);
    }

    ButtonReassignData CreateReassignmentData(
        ControllerMap map, InputAction action, bool useCustomUX)
    {
        IEnumerable<ActionElementMap> elementMaps = null;
        // A null map leaves the element maps null instead of failing; the pole here is always
        // positive.
        if (map != null)
            elementMaps = map.GetElementMapsWithAction(action.id);
        return new ButtonReassignData(action.id, action.descriptiveName, Pole.Positive, elementMaps, map,
                                      action.type, useCustomUX);
    }

    /// <summary>
    /// The rewired controller type of a specific inputType, returns Keyboard for default
    /// </summary>
    /// <param name="inputType"> The inputType this controller type should be found for </param>
    public static ControllerType ToRewiredControllerType(InputAssignmentButton.InputType inputType)
    {
        switch (inputType)
        {
            case InputAssignmentButton.InputType.Keyboard:
                return ControllerType.Keyboard;
            case InputAssignmentButton.InputType.Mouse:
                return ControllerType.Mouse;
            case InputAssignmentButton.InputType.Joypad:
                return ControllerType.Joystick;
            default:
                return ControllerType.Keyboard;
        }
    }
    
}
