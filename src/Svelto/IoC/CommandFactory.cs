using Svelto.Command;

namespace Svelto.IoC
{
    public class CommandFactory : ICommandFactory, CommandBuilder
    {
        [Inject]
        public IContainer container { private get; set; }

        public TCommand Build<TCommand>() where TCommand : ICommand, new()
        {
            TCommand command = new TCommand();
            container.Inject(command);
            return command;
        }
    }
}
