// Stand-in for the engine's AddComponentMenu attribute: the editor menu path of a script, kept as a marker.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
