// Stand-in for Rewired's small enums: controller types, element types, axis poles, action types and modifier keys.
using System;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2
    }

    public enum ControllerElementType
    {
        Axis = 0,
        Button = 1
    }

    public enum Pole
    {
        Positive = 0,
        Negative = 1
    }

    public enum InputActionType
    {
        Axis = 0
    }

    [Flags]
    public enum ModifierKeyFlags
    {
        None = 0
    }
}
