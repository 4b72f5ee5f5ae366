using Svelto.IoC;

internal sealed class MachineDestroyedHandler : IDependencyInjectable
{
    [Inject]
    internal CubeDamageEvents DamageEvents { private get; set; }

    [Inject]
    internal DeathEvents DeathEvents { private get; set; }

    [Inject]
    internal MachineMap MachineMap { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (DamageEvents != null)
        {
            DamageEvents.AddMachineDestroyedListener(OnMachineDestroyed);
        }
    }

    private void OnMachineDestroyed(int destroyedId, int destroyerId)
    {
        if (DeathEvents == null)
        {
            return;
        }
        int victimPlayer;
        int killerPlayer;
        if (MachineMap == null || !MachineMap.TryGetPlayer(destroyedId, out victimPlayer))
        {
            victimPlayer = destroyedId;
        }
        if (MachineMap == null || !MachineMap.TryGetPlayer(destroyerId, out killerPlayer))
        {
            killerPlayer = destroyerId;
        }
        DeathEvents.Notify(victimPlayer, killerPlayer);
    }
}
