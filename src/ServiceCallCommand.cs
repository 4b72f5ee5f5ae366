using Svelto.Command;
using Svelto.IoC;

internal sealed class ServiceCallCommand : ICommand
{
    [Inject]
    internal PlatoonController Platoon { private get; set; }

    public void Execute()
    {
        Platoon.LeavePlatoon();
    }
}
