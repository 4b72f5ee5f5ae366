// Stand-in for Rewired's ControllerElementIdentifier: the name and type (axis or button) of one element of a controller.
namespace Rewired
{
    public sealed class ControllerElementIdentifier
    {
        internal ControllerElementIdentifier(string name, ControllerElementType elementType)
        {
            this.name = name;
            this.elementType = elementType;
        }

        public string name { get; }

        public ControllerElementType elementType { get; }
    }
}
