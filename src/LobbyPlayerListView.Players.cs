using System;
using Svelto.IoC;

public abstract partial class LobbyPlayerListView
{
    internal readonly LobbyTeamList myTeam = new LobbyTeamList();

    internal readonly LobbyTeamList enemyTeam = new LobbyTeamList();

    [Inject]
    internal ParticleBank profanityFilter { get; set; }

    internal void PlayerJoined(int team, bool isMyTeam)
    {
        LobbyTeamList list = isMyTeam ? myTeam : enemyTeam;
        list.MarkJoined();
    }

    internal void PlayerLeft(string playerName)
    {
        if (!myTeam.RemovePlayer(playerName))
        {
            enemyTeam.RemovePlayer(playerName);
        }
    }

    internal bool IsMe(string accountName)
    {
        return string.Compare(accountName, Authentication.User.Instance().Username, StringComparison.OrdinalIgnoreCase) == 0;
    }

    internal bool IsMyTeam(int team)
    {
        MachineData me = GetLocalPlayer();
        return me != null && me.Ta == team;
    }

    internal bool IsInMyPlatoon(MachineData player)
    {
        MachineData me = GetLocalPlayer();
        return me != null && player.machineTeamIndex != MachineData.NoPlatoon && player.machineTeamIndex == me.machineTeamIndex;
    }

    private static MachineData GetLocalPlayer()
    {
        string username = Authentication.User.Instance().Username;
        foreach (MachineData player in ConfigurationHub.Machines.Values)
        {
            if (string.Compare(player.accountName, username, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return player;
            }
        }
        return null;
    }
}
