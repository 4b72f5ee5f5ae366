using System.Collections.Generic;
using UnityEngine;

internal sealed class LobbyTeamList
{
    private static readonly Color MeColour = new Color(1f, 0.85f, 0.2f);
    private static readonly Color PlatoonColour = new Color(0.3f, 0.9f, 0.3f);
    private static readonly Color SpecialColour = new Color(0.8f, 0.4f, 1f);
    private static readonly Color FriendColour = new Color(0.4f, 0.7f, 1f);
    private static readonly Color EnemyColour = new Color(1f, 0.35f, 0.3f);

    private readonly List<MachineData> _players = new List<MachineData>();
    private readonly Dictionary<string, string> _displayNames = new Dictionary<string, string>();
    private readonly Dictionary<string, Color> _colours = new Dictionary<string, Color>();
    private int _joinedCount;

    public void AddPlayer(MachineData player, string displayName)
    {
        if (!_displayNames.ContainsKey(player.TCtId))
        {
            _players.Add(player);
        }
        _displayNames[player.TCtId] = displayName;
    }

    public void SetPlayerColour(string accountName, bool isMe, bool isMyTeam, bool isInMyPlatoon, bool isSpecialPlayer)
    {
        Color colour = isMyTeam ? FriendColour : EnemyColour;
        if (isSpecialPlayer)
        {
            colour = SpecialColour;
        }
        if (isInMyPlatoon)
        {
            colour = PlatoonColour;
        }
        if (isMe)
        {
            colour = MeColour;
        }
        _colours[accountName] = colour;
    }

    public void MarkJoined()
    {
        if (_joinedCount < _players.Count)
        {
            _joinedCount++;
        }
    }

    public bool RemovePlayer(string name)
    {
        for (int i = 0; i < _players.Count; i++)
        {
            MachineData player = _players[i];
            if (player.TCtId == name || _displayNames[player.TCtId] == name)
            {
                _players.RemoveAt(i);
                _displayNames.Remove(player.TCtId);
                _colours.Remove(player.TCtId);
                if (_joinedCount > _players.Count)
                {
                    _joinedCount = _players.Count;
                }
                return true;
            }
        }
        return false;
    }
}
