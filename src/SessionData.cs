internal sealed class SessionData
{
    public float remainingTime;
}
