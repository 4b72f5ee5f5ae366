// Stand-in for Rewired's ActionElementMap: binds an action to a controller element, read as the engine axis named like the element, pushed to the pole it contributes to.
using UnityEngine;

namespace Rewired
{
    public sealed class ActionElementMap
    {
        internal ActionElementMap(int actionId, string elementIdentifierName, Pole axisContribution)
        {
            ActionId = actionId;
            this.elementIdentifierName = elementIdentifierName;
            this.axisContribution = axisContribution;
        }

        internal int ActionId { get; }

        public string elementIdentifierName { get; }

        public Pole axisContribution { get; }

        internal float Read()
        {
            float value = Input.GetAxis(elementIdentifierName);
            return axisContribution == Pole.Positive ? value : -value;
        }
    }
}
