/// <summary>
/// Holds the id given as battleId at construction; nothing here changes it afterwards.
/// </summary>
internal sealed class MachineIdHolder
{
    private int _machineId;
    public MachineIdHolder(int battleId)
    {
        _machineId = battleId;
    }
    public int GetMachineId()
    {
        return _machineId;
    }
}
