using System.Collections.Generic;

internal sealed class ShotCounter
{
    readonly Dictionary<int, int> _shotsByMachine = new Dictionary<int, int>();

    public void CountShot(int machineId)
    {
        int shots;
        _shotsByMachine.TryGetValue(machineId, out shots);
        _shotsByMachine[machineId] = shots + 1;
    }
}
