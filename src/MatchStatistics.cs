/// <summary>
/// Immutable snapshot of one player's match results: kill, death and assist counts, points, win and
/// MVP flags, and match length in seconds. The constructor sets every field, and none can change
/// afterwards.
/// </summary>
struct MatchStatistics
{
    public readonly uint Kills;
    public readonly uint Deaths;
    public readonly uint Assists;
    public readonly uint Points;
    public readonly bool IsWinner;
    public readonly bool IsMvp;
    public readonly double DurationSeconds;
    
    public MatchStatistics(uint kills, uint deaths, uint assists,
                           uint points, bool isWinner, bool isMvp, double durationSeconds)
    {
        this.Kills           = kills;
        this.Deaths          = deaths;
        this.Assists         = assists;
        this.Points          = points;
        this.IsWinner        = isWinner;
        this.IsMvp           = isMvp;
        this.DurationSeconds = durationSeconds;
    }
}
