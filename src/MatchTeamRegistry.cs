using System.Collections.Generic;

internal sealed class MatchTeamRegistry
{
    private readonly Dictionary<int, int> _teamOfPlayer = new Dictionary<int, int>();

    public void SetTeam(int playerId, int team)
    {
        _teamOfPlayer[playerId] = team;
    }

    public void RemovePlayer(int playerId)
    {
        _teamOfPlayer.Remove(playerId);
    }

    public bool TryGetTeam(int playerId, out int team)
    {
        return _teamOfPlayer.TryGetValue(playerId, out team);
    }

    public bool AreTeamMates(int firstPlayerId, int secondPlayerId)
    {
        int firstTeam;
        int secondTeam;
        return TryGetTeam(firstPlayerId, out firstTeam) && TryGetTeam(secondPlayerId, out secondTeam) && firstTeam == secondTeam;
    }

    public List<int> GetMembers(int team)
    {
        List<int> members = new List<int>();
        foreach (KeyValuePair<int, int> entry in _teamOfPlayer)
        {
            if (entry.Value == team)
            {
                members.Add(entry.Key);
            }
        }
        return members;
    }
}
