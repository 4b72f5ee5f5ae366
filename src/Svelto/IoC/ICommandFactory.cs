using Svelto.Command;

namespace Svelto.IoC
{
    public interface ICommandFactory
    {
        TCommand Build<TCommand>() where TCommand : ICommand, new();
    }
}
