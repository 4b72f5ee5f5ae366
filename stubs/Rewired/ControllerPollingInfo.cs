// Stand-in for Rewired's ControllerPollingInfo: the result of polling a controller for the first pressed element.
using UnityEngine;

namespace Rewired
{
    public struct ControllerPollingInfo
    {
        internal ControllerPollingInfo(ControllerType controllerType, int controllerId, int elementIdentifierId, string elementIdentifierName, KeyCode keyboardKey)
        {
            success = true;
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.elementIdentifierId = elementIdentifierId;
            this.elementIdentifierName = elementIdentifierName;
            this.keyboardKey = keyboardKey;
        }

        public bool success { get; }

        public ControllerType controllerType { get; }

        public int controllerId { get; }

        public int elementIdentifierId { get; }

        public string elementIdentifierName { get; }

        public KeyCode keyboardKey { get; }
    }
}
