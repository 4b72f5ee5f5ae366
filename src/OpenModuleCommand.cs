/// <summary>
/// Reads an integer from the injected IntPacket. On Execute it builds an ApplyCountCommand through
/// CommandBuilder and runs it with that integer, so Inject must run first.
/// </summary>
internal sealed class OpenModuleCommand : global::Svelto.Command.IInjectableCommand<object>, global::Svelto.Command.Dispatcher.IInjectableCommand, global::Svelto.Command.ICommand
{
	private int moduleId;

	private global::CommandBuilder builder;

	[global::Svelto.IoC.Inject]
	internal global::CommandBuilder Builder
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

	public global::Svelto.Command.ICommand Inject(object obj)
	{
		this.moduleId = (obj as global::IntPacket).GetValue();
		return this;
	}

	public void Execute()
	{
		global::ApplyCountCommand command = this.Builder.Build<global::ApplyCountCommand>();
		command.Inject(this.moduleId).Execute();
	}
}
