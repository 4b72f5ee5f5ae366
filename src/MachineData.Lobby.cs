internal sealed partial class MachineData
{
    public const int NoPlatoon = 255;

    public string TCtId
    {
        get { return accountName; }
    }

    public string Player
    {
        get { return avatarName; }
    }

    public int Ta
    {
        get { return (int)playerSlotTeam; }
    }
}
