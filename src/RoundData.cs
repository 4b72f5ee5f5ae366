internal sealed class RoundData
{
    public readonly int currentRound;
    public readonly int totalRounds;

    public RoundData(int currentRound, int totalRounds)
    {
        this.currentRound = currentRound;
        this.totalRounds = totalRounds;
    }
}
