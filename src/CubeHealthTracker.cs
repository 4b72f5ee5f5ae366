using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;

internal sealed class CubeHealthTracker : IDependencyInjectable
{
    private readonly Dictionary<int, HashSet<InventoryItem>> _cubesByMachine = new Dictionary<int, HashSet<InventoryItem>>();

    [Inject]
    internal CubeDamageEvents DamageEvents { private get; set; }

    [Inject]
    internal HealthEvents HealthEvents { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (DamageEvents != null)
        {
            DamageEvents.AddCubesDamagedListener(OnCubesDamaged);
            DamageEvents.AddMachineDestroyedListener(OnMachineDestroyed);
        }
    }

    private void OnCubesDamaged(int shooterId, int machineId, FasterList<InventoryItem> cubes, bool destroyed)
    {
        HashSet<InventoryItem> known;
        if (!_cubesByMachine.TryGetValue(machineId, out known))
        {
            known = new HashSet<InventoryItem>();
            _cubesByMachine[machineId] = known;
        }
        for (int i = 0; i < cubes.Count; i++)
        {
            known.Add(cubes[i]);
        }

        int health = 0;
        int maxHealth = 0;
        foreach (InventoryItem cube in known)
        {
            health += cube.health;
            maxHealth += cube.maxHealth;
        }
        if (HealthEvents != null)
        {
            HealthEvents.NotifyHealthChanged(machineId, health, maxHealth);
        }
    }

    private void OnMachineDestroyed(int destroyedId, int destroyerId)
    {
        _cubesByMachine.Remove(destroyedId);
    }
}
