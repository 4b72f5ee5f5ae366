using UnityEngine;

internal sealed class MachineEvents : ObjectPool<SphereCollider>
{
}
