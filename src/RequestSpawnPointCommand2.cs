/// <summary>
/// Sends a RequestSpawnPoint network event carrying a SpawnPointRequest built from the current
/// user's username.
/// </summary>
internal sealed class RequestSpawnPointCommand2 : Svelto.Command.ICommand
{
	private NetworkEventSender _commandSender;

	private CommandBuilder _sessionStore;

	public RequestSpawnPointCommand2()
	{
	}

	[Svelto.IoC.Inject]
	public NetworkEventSender CommandSender
	{
		private get
		{
			return this._commandSender;
		}
		set
		{
			this._commandSender = value;
		}
	}

	[Svelto.IoC.Inject]
	public CommandBuilder SessionStore
	{
		private get
		{
			return this._sessionStore;
		}
		set
		{
			this._sessionStore = value;
		}
	}

	public void Execute()
	{
		// The username is read each time Execute runs, not when the command is built.
		string username = Authentication.User.Instance().Username;
		SpawnPointRequest spawnRequest = new SpawnPointRequest(username);
		this.CommandSender.SendEvent(NetworkEvents.NetworkEvent.RequestSpawnPoint, spawnRequest);
	}
}
