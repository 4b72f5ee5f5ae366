using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Ticker;

internal sealed class EmoticonComponent : ITickable, IComponent
{
    private const float DISPLAY_SECONDS = 3f;

    private readonly Dictionary<int, int> _emoticons = new Dictionary<int, int>();
    private readonly Dictionary<int, float> _timeLeft = new Dictionary<int, float>();
    private readonly List<int> _players = new List<int>();

    public void ShowEmoticon(int playerId, int emoticonId)
    {
        _emoticons[playerId] = emoticonId;
        _timeLeft[playerId] = DISPLAY_SECONDS;
    }

    public bool TryGetEmoticon(int playerId, out int emoticonId)
    {
        return _emoticons.TryGetValue(playerId, out emoticonId);
    }

    public void Tick(float deltaSec)
    {
        _players.Clear();
        _players.AddRange(_timeLeft.Keys);
        for (int i = 0; i < _players.Count; i++)
        {
            int playerId = _players[i];
            float timeLeft = _timeLeft[playerId] - deltaSec;
            if (timeLeft <= 0f)
            {
                _timeLeft.Remove(playerId);
                _emoticons.Remove(playerId);
            }
            else
            {
                _timeLeft[playerId] = timeLeft;
            }
        }
    }
}
