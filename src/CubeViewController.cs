using UnityEngine;

internal sealed class CubeViewController
{
    public void SetCollidersEnabled(GameObject cube, bool enabled)
    {
        Collider[] colliders = cube.GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = enabled;
        }
    }

    public void SetCubeCollidersEnabled(GameObject cube, bool enabled)
    {
        SetCollidersEnabled(cube, enabled);
    }
}
