/// <summary>
/// Stores the injected string as a player name. On Execute it passes that name to
/// PlatoonController.InvitePlayer, so Inject must run first.
/// </summary>
internal sealed class SelectMapCommand : global::Svelto.Command.IInjectableCommand<string>, global::Svelto.Command.ICommand
{
	private string playerName;

	private global::PlatoonController platoonController;

	[global::Svelto.IoC.Inject]
	internal global::PlatoonController MessageSender
	{
		private get
		{
			return this.platoonController;
		}
		set
		{
			this.platoonController = value;
		}
	}

	public global::Svelto.Command.ICommand Inject(string text)
	{
		this.playerName = text;
		return this;
	}

	public void Execute()
	{
		this.MessageSender.InvitePlayer(this.playerName);
	}
}
