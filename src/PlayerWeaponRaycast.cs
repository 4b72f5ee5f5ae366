using UnityEngine;

internal sealed class PlayerWeaponRaycast : WeaponRaycast
{
    protected override Ray GetAimRay()
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return base.GetAimRay();
        }
        return camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
    }
}
