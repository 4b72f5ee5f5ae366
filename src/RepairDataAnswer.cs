using System.Collections.Generic;

internal sealed class RepairDataAnswer
{
    public Dictionary<uint, uint> cubeReductionMap = new Dictionary<uint, uint>();
}
