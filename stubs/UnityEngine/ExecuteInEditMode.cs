// Stand-in for the engine's ExecuteInEditMode attribute: a script marker with no effect outside an editor.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
