/*
 * Lets a command take any number of untyped dependencies through a params array.
 */
namespace Svelto.Command.Dispatcher
{
    public interface IMultiInjectableCommand : ICommand
    {
        ICommand Inject(params object[] dependencies);
    }
}
