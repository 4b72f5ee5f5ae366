using UnityEngine;

internal sealed class BuildSettings : ObjectPool<BoxCollider>
{
}
