// Stand-in for Rewired's Mouse: the mouse controller with its axes (horizontal, vertical, wheel) and buttons.
namespace Rewired
{
    public sealed class Mouse : Controller
    {
        internal static readonly string[] ButtonNames =
        {
            "Left Mouse Button", "Right Mouse Button", "Mouse Button 3", "Mouse Button 4", "Mouse Button 5", "Mouse Button 6", "Mouse Button 7"
        };

        internal Mouse()
        {
            AddElement("Mouse Horizontal", ControllerElementType.Axis);
            AddElement("Mouse Vertical", ControllerElementType.Axis);
            AddElement("Mouse Wheel", ControllerElementType.Axis);
            foreach (string buttonName in ButtonNames)
            {
                AddElement(buttonName, ControllerElementType.Button);
            }
        }
    }
}
