/*
 * Lets a command take a struct dependency by ref, returning an ICommand.
 */
namespace Svelto.Command
{
    public interface IInjectableCommandWithStruct<T> : ICommand where T : struct
    {
        ICommand Inject(ref T dependency);
    }
}
