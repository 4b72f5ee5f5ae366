/*
 * Command that sends a RequestTeamBaseModel network event with an empty SerializableBase payload.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class RequestTeamBaseCommand : ICommand
{
	[Inject]
	public NetworkEventSender NetworkService { private get; set; }

	public void Execute()
	{
		NetworkService.SendEvent(NetworkEvents.NetworkEvent.RequestTeamBaseModel, new SerializableBase());
	}
}
