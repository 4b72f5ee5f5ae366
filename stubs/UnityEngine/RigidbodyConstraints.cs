// Stand-in for the engine's RigidbodyConstraints: the axes a Rigidbody may not move or turn along.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112
    }
}
