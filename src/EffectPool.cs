using UnityEngine;

internal sealed class EffectPool : ObjectPool<GameObject>
{
}
