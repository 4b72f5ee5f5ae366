using System.Collections.Generic;
using Svelto.IoC;

internal sealed class SpectatorController : IDependencyInjectable
{
    private readonly HashSet<int> _destroyed = new HashSet<int>();

    [Inject]
    internal CubeDamageEvents DamageEvents { private get; set; }

    [Inject]
    internal MachineMap MachineMap { private get; set; }

    public bool isSpectating { get; private set; }

    public int spectatedMachineId { get; private set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        spectatedMachineId = -1;
        if (DamageEvents != null)
        {
            DamageEvents.AddLocalPlayerDestroyedListener(OnLocalPlayerDestroyed);
            DamageEvents.AddMachineDestroyedListener(OnMachineDestroyed);
        }
    }

    public void StopSpectating()
    {
        isSpectating = false;
        spectatedMachineId = -1;
        _destroyed.Clear();
    }

    private void OnLocalPlayerDestroyed()
    {
        isSpectating = true;
        SelectNextMachine();
    }

    private void OnMachineDestroyed(int destroyedId, int destroyerId)
    {
        _destroyed.Add(destroyedId);
        if (isSpectating && spectatedMachineId == destroyedId)
        {
            SelectNextMachine();
        }
    }

    private void SelectNextMachine()
    {
        spectatedMachineId = -1;
        if (MachineMap == null)
        {
            return;
        }
        foreach (int machineId in MachineMap.Machines)
        {
            if (!_destroyed.Contains(machineId))
            {
                spectatedMachineId = machineId;
                return;
            }
        }
    }
}
