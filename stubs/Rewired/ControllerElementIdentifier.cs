// Stand-in for Rewired's ControllerElementIdentifier: the id, name and type (axis or button) of one element of a controller.
namespace Rewired
{
    public sealed class ControllerElementIdentifier
    {
        internal ControllerElementIdentifier(int id, string name, ControllerElementType elementType)
        {
            this.id = id;
            this.name = name;
            this.elementType = elementType;
        }

        public int id { get; }

        public string name { get; }

        public ControllerElementType elementType { get; }
    }
}
