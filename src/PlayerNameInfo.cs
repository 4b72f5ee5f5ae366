internal sealed class PlayerNameInfo
{
    public readonly string osn;

    public PlayerNameInfo(string name)
    {
        osn = name;
    }
}
