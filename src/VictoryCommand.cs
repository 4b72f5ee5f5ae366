/*
 * Handles a won match. It records the result, raises the HUD signal with true, resumes aiming,
 * runs the reward command and fires a battle stats request, then shows the victory screen. A
 * coroutine waits for the screen's animation to stop before playing the close sound and opening
 * the battle stats screen.
 */
using System.Collections;
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class VictoryCommand : ICommand
{
	[Inject]
	public CommandBuilder Container { private get; set; }

	[Inject]
	public IGameObjectFactory GameObjectFactory { private get; set; }

	[Inject]
	public GameStateService GameState { private get; set; }

	[Inject]
	public IGuiNavigator GuiNavigator { private get; set; }

	[Inject]
	public BoolSignal HudController { private get; set; }

	[Inject]
	public IMatchState MatchState { private get; set; }

	[Inject]
	internal AimPointTicker Session { private get; set; }

	[Inject]
	internal IServiceRequestFactory ServiceRequests { private get; set; }

	public void Execute()
	{
		GameState.SetGameResult(GameStateResult.Won);
		HudController.Raise(true);
		Session.ResumeAiming();
		// Built through the CommandBuilder rather than constructed directly, then run at once.
		GameOverRewardCommand rewardCommand = Container.Build<GameOverRewardCommand>();
		rewardCommand.Execute();
		IServiceRequest statsRequest = ServiceRequests.Create<BattleStatsRequest, bool>(true);
		// No answer is attached to this request, so its result is not waited on here.
		statsRequest.Execute();
		ShowVictoryScreen();
	}

	private void ShowVictoryScreen()
	{
		GameObject victoryScreen = GameObjectFactory.Build(StringResolver.ResolveString(1518504835));
		victoryScreen.GetComponent<VictoryLabelSetter>().SetVictoryLabel(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518504797)));
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Pit_End_Victory), EventAction.PlaySound);
		TaskRunner.Instance.Run(WaitForAnimationEnd(victoryScreen.GetComponent<Animation>()), true);
	}

	private IEnumerator WaitForAnimationEnd(Animation animation)
	{
		// Polled once per frame; navigation happens on the first frame the animation is no longer
		// playing.
		while (animation.isPlaying)
		{
			yield return null;
		}
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Gui_LevelUp_Close), EventAction.PlaySound);
		GuiNavigator.ShowScreen(GuiScreens.BattleStatsScreen);
	}
}
