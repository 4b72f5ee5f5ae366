/// <summary>
/// Mutable holder for a player's name, tag and unsigned rank, all set by the constructor.
/// </summary>
internal sealed class PlayerProfileData
{
    public string name;
    public string tag;
    public uint rank;

    public PlayerProfileData(string name, string tag, uint rank)
    {
        this.name = name;
        this.tag = tag;
        this.rank = rank;
    }
}
