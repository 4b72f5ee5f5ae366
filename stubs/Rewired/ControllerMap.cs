// Stand-in for Rewired's ControllerMap: the element maps of one controller in one category, binding its elements to actions.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public sealed class ControllerMap
    {
        private readonly List<ActionElementMap> _elementMaps = new List<ActionElementMap>();
        private int _nextElementMapId;

        internal ControllerMap(int id, ControllerType controllerType, int controllerId, int categoryId)
        {
            this.id = id;
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.categoryId = categoryId;
        }

        public int id { get; }

        public ControllerType controllerType { get; }

        public int controllerId { get; }

        public int categoryId { get; }

        internal IList<ActionElementMap> ElementMaps
        {
            get { return _elementMaps; }
        }

        public IEnumerable<ActionElementMap> GetElementMapsWithAction(int actionId)
        {
            List<ActionElementMap> found = new List<ActionElementMap>();
            foreach (ActionElementMap elementMap in _elementMaps)
            {
                if (elementMap.actionId == actionId)
                {
                    found.Add(elementMap);
                }
            }
            return found;
        }

        internal ActionElementMap AddElementMap(int actionId, string elementIdentifierName, KeyCode keyCode, Pole axisContribution)
        {
            ActionElementMap elementMap = new ActionElementMap(_nextElementMapId++, actionId, elementIdentifierName, keyCode, axisContribution);
            _elementMaps.Add(elementMap);
            return elementMap;
        }
    }
}
