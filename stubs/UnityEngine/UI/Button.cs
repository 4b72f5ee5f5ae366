// Stand-in for the engine's UI Button: a component whose onClick event runs when it is clicked.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
