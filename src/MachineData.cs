internal sealed partial class MachineData
{
    public readonly string accountName;
    public readonly string avatarName;
    public readonly byte[] avatarData;
    public readonly int machineTeamIndex;
    public readonly uint userId;
    public readonly bool factionId;
    public readonly string currentLocation;
    public readonly int portraitType;
    public readonly int[] supportData;
    public readonly byte[] firstTimeData;
    public readonly ControlType playerSlotTeam;

    public MachineData(string accountName, string avatarName, byte[] avatarData, int machineTeamIndex, uint userId, bool factionId, string currentLocation, int portraitType, int[] supportData, byte[] firstTimeData, ControlType playerSlotTeam)
    {
        this.accountName = accountName;
        this.avatarName = avatarName;
        this.avatarData = avatarData;
        this.machineTeamIndex = machineTeamIndex;
        this.userId = userId;
        this.factionId = factionId;
        this.currentLocation = currentLocation;
        this.portraitType = portraitType;
        this.supportData = supportData;
        this.firstTimeData = firstTimeData;
        this.playerSlotTeam = playerSlotTeam;
    }
}
