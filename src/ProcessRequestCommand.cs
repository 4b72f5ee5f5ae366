/*
 * Execute starts the vote timer with the integer from the packet given to Inject, which must run
 * first.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class ProcessRequestCommand : IInjectableCommand<object>
{
    IntPacket _cmd;

    [Inject]
    internal CubeStore Processor { private get; set; }

    public ICommand Inject(object cmd)
    {
        _cmd = cmd as IntPacket;

        return this;
    }

    public void Execute()
    {
        Processor.StartVoteTimer(_cmd.GetValue());
    }
}
