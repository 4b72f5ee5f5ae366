/*
 * Sends the injected bool as a surrender vote: Execute wraps it in a BoolMessage and sends a
 * SurrenderVoteCast network event.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class SurrenderVoteCommand : IInjectableCommand<bool>, ICommand
{
    private bool vote;

    [Inject]
    internal NetworkEventSender Bus { private get; set; }

    public ICommand Inject(bool value)
    {
        vote = value;
        return this;
    }

    public void Execute()
    {
        BoolMessage message = new BoolMessage(vote);
        Bus.SendEvent(NetworkEvents.NetworkEvent.SurrenderVoteCast, message);
    }
}
