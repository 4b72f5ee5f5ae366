using Svelto.DataStructures;
using Svelto.IoC;

internal sealed class BattleEventHandler : IDependencyInjectable
{
    [Inject]
    internal CubeDamageEvents DamageEvents { private get; set; }

    [Inject]
    internal CubeEventSource CubeEvents { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (DamageEvents != null)
        {
            DamageEvents.AddCubesDamagedListener(OnCubesDamaged);
        }
    }

    private void OnCubesDamaged(int shooterId, int machineId, FasterList<InventoryItem> cubes, bool destroyed)
    {
        if (CubeEvents == null || cubes == null || cubes.Count == 0)
        {
            return;
        }
        CubeEvents.NotifyCubesHit(shooterId, machineId, cubes, TargetType.Player);
        if (destroyed)
        {
            CubeEvents.NotifyDestructiveHit(shooterId, machineId, cubes, TargetType.Player);
        }
    }
}
