using System;
using UnityEngine;

internal interface TeleportModuleItem
{
    void AddActivationListener(Action<ItemCategory, int> listener);
    void RemoveActivationListener(Action<ItemCategory, int> listener);
    ItemCategory GetCategory();
    ItemDescriptor GetModule();
    void SetLastShootTime(float value);
    float GetLastShootTime();
    void SetWeaponIndex(int index);
    bool IsNetworkShieldConsumed();
    void SetCloakOrShieldActive(bool active);
    void SetReady(bool ready);
    GameObject GetAllyEffect();
    GameObject GetEnemyEffect();
    Material GetFadeToMaterial();
    Material GetFadeToMaterialRemote();
    bool IsDisabled();
    GameObject GetSoundObjectInactive();
    GameObject GetSoundObjectActive();
}
