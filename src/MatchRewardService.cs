using System;
using System.Collections.Generic;

internal sealed class MatchRewardService
{
    private readonly Dictionary<int, uint> _rewards = new Dictionary<int, uint>();
    private Action<int, uint> _rewardChanged = delegate { };

    public void AddRewardChangedListener(Action<int, uint> listener)
    {
        _rewardChanged += listener;
    }

    public void RemoveRewardChangedListener(Action<int, uint> listener)
    {
        _rewardChanged -= listener;
    }

    public uint GetReward(int playerId)
    {
        uint reward;
        _rewards.TryGetValue(playerId, out reward);
        return reward;
    }

    public void AddReward(int playerId, uint amount)
    {
        uint total = GetReward(playerId) + amount;
        _rewards[playerId] = total;
        _rewardChanged(playerId, total);
    }
}
