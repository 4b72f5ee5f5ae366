// Stand-in for Rewired's ControllerMap: the element maps of one controller in one category, binding its elements to actions.
using System.Collections.Generic;

namespace Rewired
{
    public sealed class ControllerMap
    {
        private readonly List<ActionElementMap> _elementMaps = new List<ActionElementMap>();

        internal ControllerMap(ControllerType controllerType, int controllerId, int categoryId)
        {
            ControllerType = controllerType;
            ControllerId = controllerId;
            CategoryId = categoryId;
        }

        internal ControllerType ControllerType { get; }

        internal int ControllerId { get; }

        internal int CategoryId { get; }

        internal IList<ActionElementMap> ElementMaps
        {
            get { return _elementMaps; }
        }

        public IEnumerable<ActionElementMap> GetElementMapsWithAction(int actionId)
        {
            List<ActionElementMap> found = new List<ActionElementMap>();
            foreach (ActionElementMap elementMap in _elementMaps)
            {
                if (elementMap.ActionId == actionId)
                {
                    found.Add(elementMap);
                }
            }
            return found;
        }

        internal ActionElementMap AddElementMap(int actionId, string elementIdentifierName, Pole axisContribution)
        {
            ActionElementMap elementMap = new ActionElementMap(actionId, elementIdentifierName, axisContribution);
            _elementMaps.Add(elementMap);
            return elementMap;
        }
    }
}
