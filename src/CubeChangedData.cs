internal sealed class CubeChangedData
{
    public readonly int targetID;
    public readonly string Name;
    public readonly int teamIndex;
    public readonly bool isMyTeam;
    public readonly MachineContext parts;
    public readonly bool disconnected;
    public bool isLocalPlayer;

    public CubeChangedData(int targetID, string name, int teamIndex, bool isMyTeam, MachineContext machine, bool disconnected)
    {
        this.targetID = targetID;
        Name = name;
        this.teamIndex = teamIndex;
        this.isMyTeam = isMyTeam;
        parts = machine;
        this.disconnected = disconnected;
    }

    public int targetId
    {
        get { return targetID; }
    }

    public int playerTargetId
    {
        get { return targetID; }
    }

    public int machineId
    {
        get { return targetID; }
    }

    public int owner
    {
        get { return targetID; }
    }

    public int playerId
    {
        get { return targetID; }
    }

    public CubeChangedData sender
    {
        get { return this; }
    }

    public MachineContext machineParts
    {
        get { return parts; }
    }

    public MachineContext templateToUse
    {
        get { return parts; }
    }

    public MachineContext Data
    {
        get { return parts; }
    }

    public bool destroy
    {
        get { return disconnected; }
    }
}
