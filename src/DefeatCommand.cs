/// <summary>
/// Handles a lost match. Execute records the Lost result, raises the HUD signal with false, resumes
/// aiming, runs a BattleStatsRequest created with false, and then builds the defeat screen. On that
/// screen's VictoryLabelSetter, a localized format string is filled with the name of the first
/// Player target on the team given by the injected payload's transformCode. A sound is posted, and
/// a TaskRunner coroutine waits for the object's Animation to stop before posting a closing sound
/// and showing the battle stats screen. Inject must come before Execute, because ShowDefeatScreen
/// reads defeatData.
/// </summary>
internal sealed class DefeatCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	private global::ByteValueSerializer defeatData;

	private global::CommandBuilder builder;

	private global::Svelto.Factories.IGameObjectFactory gameObjectFactory;

	private global::GameStateService gameStateService;

	private global::IGuiNavigator screenNavigator;

	private global::BoolSignal hudService;

	private global::IMatchState statsFormatter;

	private global::ITargetRegistry playerTargeting;

	private global::AimPointTicker battleController;

	private global::Svelto.ServiceLayer.IServiceRequestFactory requestFactory;

	[global::Svelto.IoC.Inject]
	public global::CommandBuilder Builder
	{
		private get
		{
			return this.builder;
		}
		set
		{
			this.builder = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::Svelto.Factories.IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::GameStateService GameStateService
	{
		private get
		{
			return this.gameStateService;
		}
		set
		{
			this.gameStateService = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::IGuiNavigator ScreenNavigator
	{
		private get
		{
			return this.screenNavigator;
		}
		set
		{
			this.screenNavigator = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::BoolSignal HudService
	{
		private get
		{
			return this.hudService;
		}
		set
		{
			this.hudService = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::IMatchState StatsFormatter
	{
		private get
		{
			return this.statsFormatter;
		}
		set
		{
			this.statsFormatter = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::ITargetRegistry PlayerTargeting
	{
		private get
		{
			return this.playerTargeting;
		}
		set
		{
			this.playerTargeting = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::AimPointTicker BattleController
	{
		private get
		{
			return this.battleController;
		}
		set
		{
			this.battleController = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	public void Execute()
	{
		this.GameStateService.RecordGameResult(Simulation.GameStateResult.Lost);
		this.HudService.Raise(false);
		this.BattleController.ResumeAiming();
		// The stats request is executed here, before the screen is built. No answer is attached to
		// it in this method.
		global::Svelto.ServiceLayer.IServiceRequest serviceRequest = this.RequestFactory.Create<global::BattleStatsRequest, bool>(false);
		serviceRequest.Execute();
		this.ShowDefeatScreen();
	}

	public global::Svelto.Command.ICommand Inject(object obj)
	{
		// The 'as' cast stores null for an argument that is not a ByteValueSerializer. Its
		// transformCode selects the team in ShowDefeatScreen.
		this.defeatData = (obj as global::ByteValueSerializer);
		return this;
	}

	private void ShowDefeatScreen()
	{
		global::UnityEngine.GameObject gameObject = this.GameObjectFactory.Build(global::StringResolver.ResolveString(1518504835));
		global::System.Collections.Generic.IList<int> list = this.PlayerTargeting.GetTargetIdsOnTeam(global::TargetType.Player, this.defeatData.transformCode);
		// Only the first id is used, and it is read without a check, so the team must have at
		// least one Player target.
		int ownID = list[0];
		global::VictoryLabelSetter component = gameObject.GetComponent<global::VictoryLabelSetter>();
		// The localized format string receives the player's name as its single argument.
		component.SetVictoryLabel(string.Format(global::StringTableBase<global::StringTable>.Instance.GetString(global::StringResolver.ResolveString(1518504826)), this.StatsFormatter.GetPlayerNameById(ownID)));
		global::Fabric.EventManager.Instance.PostEvent(global::AudioFabricEvent.Name(global::AudioFabricGameEvents.Pit_End_Defeated), global::Fabric.EventAction.PlaySound);
		// The Animation component of the built object is handed to the coroutine, so the screen
		// change waits for that animation.
		global::TaskRunner.Instance.Run(this.WaitForDefeatAnimation(gameObject.GetComponent<global::UnityEngine.Animation>()), true);
	}

	private global::System.Collections.IEnumerator WaitForDefeatAnimation(global::UnityEngine.Animation animation)
	{
		// Each null yield waits one TaskRunner step, so the loop ends on the first step that finds
		// the animation stopped. If it is not playing at the start, the sound and navigation
		// happen on the first step.
		while (animation.isPlaying)
		{
			yield return null;
		}
		global::Fabric.EventManager.Instance.PostEvent(global::AudioFabricEvent.Name(global::AudioFabricGameEvents.Gui_LevelUp_Close), global::Fabric.EventAction.PlaySound);
		this.ScreenNavigator.ShowScreen(global::GuiScreens.BattleStatsScreen);
	}
}
