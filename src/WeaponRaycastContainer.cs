using System.Collections.Generic;

internal sealed class WeaponRaycastContainer
{
    private readonly Dictionary<int, WeaponRaycast> _raycastsByMachine = new Dictionary<int, WeaponRaycast>();

    public void RegisterWeaponRaycast(int machineId, WeaponRaycast weaponRaycast)
    {
        _raycastsByMachine[machineId] = weaponRaycast;
    }

    public void UnregisterWeaponRaycast(int machineId)
    {
        _raycastsByMachine.Remove(machineId);
    }
}
