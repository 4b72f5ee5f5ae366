using System.Collections.Generic;
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class MatchBonusTracker : ITickable
{
    private const float FlushInterval = 1f;

    private readonly Dictionary<int, uint> _pending = new Dictionary<int, uint>();
    private readonly List<int> _flushed = new List<int>();
    private float _elapsed;

    [Inject]
    internal MatchRewardService Rewards { private get; set; }

    public void AddBonus(int playerId, uint amount)
    {
        uint pending;
        _pending.TryGetValue(playerId, out pending);
        _pending[playerId] = pending + amount;
    }

    public void Tick(float deltaSec)
    {
        _elapsed += deltaSec;
        if (_elapsed < FlushInterval)
        {
            return;
        }

        _elapsed = 0f;
        _flushed.AddRange(_pending.Keys);
        for (int i = 0; i < _flushed.Count; i++)
        {
            Rewards.AddReward(_flushed[i], _pending[_flushed[i]]);
            _pending.Remove(_flushed[i]);
        }
        _flushed.Clear();
    }
}
