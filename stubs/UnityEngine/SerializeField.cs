// Stand-in for the engine's SerializeField attribute: marks a private field as saved with its object, so that Instantiate copies it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
