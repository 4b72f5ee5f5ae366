/*
 * Lets a command take one typed dependency, returning an ICommand.
 */
namespace Svelto.Command
{
    public interface IInjectableCommand<T> : ICommand
    {
        ICommand Inject(T dependency);
    }
}
