// Stand-in for the engine's RPC attribute: marks a method that the legacy network may call.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute
    {
    }
}
