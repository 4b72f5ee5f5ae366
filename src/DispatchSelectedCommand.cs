/*
 * Inject stores a CompressedRotation, and Execute passes its id to the injected service's Select.
 * Data of any other type becomes null, so Inject with the right type has to come before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class DispatchSelectedCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private CompressedRotation _rotation;

    [Inject]
    public TeamStatsService SelectionService { private get; set; }

    public ICommand Inject(object data)
    {
        _rotation = data as CompressedRotation;
        return this;
    }

    public void Execute()
    {
        SelectionService.Select(_rotation.id);
    }
}
