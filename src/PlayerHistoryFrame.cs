internal abstract class PlayerHistoryFrame
{
    public float timeStamp;
}
