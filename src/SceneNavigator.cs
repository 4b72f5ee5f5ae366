using System;
using System.Collections;
using Fabric;
using Svelto.IoC;
using UnityEngine;

internal sealed class SceneNavigator
{
    private const float ResultsSeconds = 5f;

    [Inject]
    internal IGuiNavigator GuiNavigator { private get; set; }

    [Inject]
    internal ITargetRegistry Players { private get; set; }

    public void ShowBattleResults(int winningTeam, Action onComplete)
    {
        bool localTeamWon = Players.GetTeam(TargetType.Player, Players.GetLocalPlayerId()) == winningTeam;
        AudioFabricGameEvents sound = localTeamWon ? AudioFabricGameEvents.Pit_End_Victory : AudioFabricGameEvents.Pit_End_Defeated;
        EventManager.Instance.PostEvent(AudioFabricEvent.Name(sound), EventAction.PlaySound);
        GuiNavigator.ShowScreen(GuiScreens.BattleStatsScreen);
        TaskRunner.Instance.Run(CompleteAfterResults(onComplete), true);
    }

    private IEnumerator CompleteAfterResults(Action onComplete)
    {
        yield return new WaitForSeconds(ResultsSeconds);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
