internal sealed partial class MachineData
{
    public string playerName
    {
        get { return accountName; }
    }

    public byte[] machineModelData
    {
        get { return avatarData; }
    }

    public ControlType controlType
    {
        get { return playerSlotTeam; }
    }

    public byte[] GetColorData()
    {
        return firstTimeData;
    }

    public WeaponSlotOrder GetShieldState()
    {
        return new WeaponSlotOrder(supportData ?? new int[0]);
    }
}
