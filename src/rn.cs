using UnityEngine;

internal interface rn
{
    Renderer[] GetRenderers();
    Renderer[] GetCachedRenderers();
}
