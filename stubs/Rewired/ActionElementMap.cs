// Stand-in for Rewired's ActionElementMap: binds an action to a controller element, either a key (with the pole it pushes the action's axis to) or an engine axis named like the element.
using UnityEngine;

namespace Rewired
{
    public sealed class ActionElementMap
    {
        internal ActionElementMap(int id, int actionId, string elementIdentifierName, KeyCode keyCode, Pole axisContribution)
        {
            this.id = id;
            this.actionId = actionId;
            this.elementIdentifierName = elementIdentifierName;
            this.keyCode = keyCode;
            this.axisContribution = axisContribution;
        }

        public int id { get; }

        public int actionId { get; }

        public string elementIdentifierName { get; }

        public KeyCode keyCode { get; }

        public Pole axisContribution { get; }

        internal float Read()
        {
            if (keyCode != KeyCode.None)
            {
                if (!Input.GetKey(keyCode))
                {
                    return 0f;
                }
                return axisContribution == Pole.Positive ? 1f : -1f;
            }
            return Input.GetAxis(elementIdentifierName);
        }
    }
}
