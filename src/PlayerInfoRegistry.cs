internal sealed class PlayerInfoRegistry : MatchPlayerRegistry
{
    public string GetPlayerName(int playerId)
    {
        string playerName;
        return TryGetName(playerId, out playerName) ? playerName : string.Empty;
    }
}
