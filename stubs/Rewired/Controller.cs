// Stand-in for Rewired's Controller: a device with its element identifiers (all of them, and its axes alone).
using System.Collections.Generic;

namespace Rewired
{
    public abstract class Controller
    {
        private readonly List<ControllerElementIdentifier> _elements = new List<ControllerElementIdentifier>();
        private readonly List<ControllerElementIdentifier> _axes = new List<ControllerElementIdentifier>();

        internal Controller()
        {
        }

        public IList<ControllerElementIdentifier> ElementIdentifiers
        {
            get { return _elements.AsReadOnly(); }
        }

        public IList<ControllerElementIdentifier> AxisElementIdentifiers
        {
            get { return _axes.AsReadOnly(); }
        }

        internal void AddElement(string elementName, ControllerElementType elementType)
        {
            ControllerElementIdentifier element = new ControllerElementIdentifier(elementName, elementType);
            _elements.Add(element);
            if (elementType == ControllerElementType.Axis)
            {
                _axes.Add(element);
            }
        }
    }
}
