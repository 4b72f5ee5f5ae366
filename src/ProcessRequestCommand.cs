using Svelto.Command;
using Svelto.IoC;

sealed class ProcessRequestCommand : IInjectableCommand<object>
{
    ProcessRequest _cmd;

    [Inject]
    internal CubeStore Processor { private get; set; }

    public ICommand Inject(object cmd)
    {
        _cmd = cmd as ProcessRequest;

        return this;
    }

    public void Execute()
    {
        Processor.nbz(_cmd.rvj());
    }
}
