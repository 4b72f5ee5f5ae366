using UnityEngine;

internal sealed class CubeSlot : CubeTile
{
    public CubeSlot(ViewState[] dimensions) : base(IsAnyLocked(dimensions))
    {
        float volume = 0f;
        for (int i = 0; i < dimensions.Length; i++)
        {
            Bounds bounds = dimensions[i].bounds;
            Vector3 size = bounds.size;
            if (i == 0)
            {
                boundsHolder.Bounds = bounds;
            }
            else
            {
                boundsHolder.Bounds.Encapsulate(bounds);
            }
            volume += size.x * size.y * size.z;
            surfaceArea += 2.0 * (size.x * size.y + size.y * size.z + size.z * size.x);
        }
        totalVolume = volume;
        SetVolume(volume);
    }

    private static bool IsAnyLocked(ViewState[] dimensions)
    {
        for (int i = 0; i < dimensions.Length; i++)
        {
            if (dimensions[i].isLocked)
            {
                return true;
            }
        }
        return false;
    }
}
