/*
 * Command that starts a practice match once the server accepts the robot's CPU load. When the
 * access gate is open, it shows a loading indicator and sends a CpuLoadRequest carrying that load.
 * On success it dispatches a practice-mode level launch; on failure it shows an error window. The
 * loading indicator is cleared on both paths before anything else runs.
 */
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class GameStartCommand : ICommand
{
	private GameModeProvider session;

	private CommandBuilder builder;

	private IFactoryRegistry factory;

	private global::Mothership.RoboData roboData;

	private global::Mothership.LoadingIconPresenter loadingIcon;

	private AccessGate accessGate;

	[Inject]
	public GameModeProvider Session
	{
		private get
		{
			return this.session;
		}
		set
		{
			this.session = value;
		}
	}

	[Inject]
	public CommandBuilder Builder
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

	[Inject]
	public IFactoryRegistry Factory
	{
		private get
		{
			return this.factory;
		}
		set
		{
			this.factory = value;
		}
	}

	[Inject]
	public global::Mothership.RoboData RoboData
	{
		private get
		{
			return this.roboData;
		}
		set
		{
			this.roboData = value;
		}
	}

	[Inject]
	public global::Mothership.LoadingIconPresenter LoadingIcon
	{
		private get
		{
			return this.loadingIcon;
		}
		set
		{
			this.loadingIcon = value;
		}
	}

	[Inject]
	public AccessGate AccessGate
	{
		private get
		{
			return this.accessGate;
		}
		set
		{
			this.accessGate = value;
		}
	}

	public void Execute()
	{
		// A closed gate makes the command a no-op, with no loading indicator shown.
		if (!this.AccessGate.IsOpen())
		{
			return;
		}
		this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518549537));
		CpuLoadRequest request = ((IServiceRequestFactory)this.Factory).Create<CpuLoadRequest>();
		uint cpuLoad;
		this.RoboData.GetCPULoad(out cpuLoad);
		request.Inject((int)cpuLoad);
		request.SetAnswer(new ServiceAnswer(delegate
		{
			this.LoadingIcon.NotifyLoadingDone();
			this.StartPracticeMatch();
		}, delegate(ServiceBehaviour error)
		{
			this.LoadingIcon.NotifyLoadingDone();
			this.ShowError(error.errorTitle, error.errorBody);
		})).Execute();
	}

	private void ShowError(string errorTitle, string errorMessage)
	{
		GenericErrorData errorData = new GenericErrorData(errorTitle, errorMessage, Localization.Get(StringResolver.ResolveString(1518579344)));
		ErrorWindow.ShowErrorWindow(errorData, null, true);
	}

	private void StartPracticeMatch()
	{
		// The launch data pairs the session's current mode with practice mode as the target; the
		// false flag is passed through as given.
		LevelLaunchData launchData = new LevelLaunchData(this.Session.GetCurrentMode(), false, GameModeType.PraticeMode);
		this.Builder.Build<CommandDispatcherCommand>().Inject(launchData).Execute();
	}
}
