/*
 * Declares the single Execute entry point every command implements.
 */
namespace Svelto.Command
{
    public interface ICommand
    {
        void Execute();
    }
}
