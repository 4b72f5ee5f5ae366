internal sealed class MatchRewardService : RunningTotals<uint>
{
    public void AddReward(int playerId, uint amount)
    {
        AddToTotal(playerId, amount);
    }
}
