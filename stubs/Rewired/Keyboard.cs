// Stand-in for Rewired's Keyboard: the keyboard controller, reading its keys from the engine's input.
using UnityEngine;

namespace Rewired
{
    public sealed class Keyboard : Controller
    {
        internal Keyboard()
        {
        }

        public bool GetKey(KeyCode keyCode)
        {
            return Input.GetKey(keyCode);
        }
    }
}
