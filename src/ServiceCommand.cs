/*
 * Command whose Execute only calls scheduleAblActive on the injected build mode service.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ServiceCommand : ICommand
{
	[Inject]
	internal BuildModeService Service { private get; set; }

	public void Execute()
	{
		this.Service.scheduleAblActive();
	}
}
