using Svelto.DataStructures;

internal sealed partial class MachineData
{
    public readonly FasterList<MovementCategory> rnt = new FasterList<MovementCategory>();
}
