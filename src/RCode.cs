internal static class RCode
{
    public const int RemoteGameServerLagAnswer = 0;
}
