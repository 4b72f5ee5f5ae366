internal sealed class ModerationParameters
{
    public string playerName;
    public FriendRequestData penalty;
    public int duration;
    public bool isInfinite;
}
