using Svelto.DataStructures;

internal sealed partial class MachineData
{
    public readonly FasterList<MovementCategory> movementCategoryList = new FasterList<MovementCategory>();
}
