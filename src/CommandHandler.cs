using System.Collections.Generic;
using Svelto.Command;

internal sealed class CommandHandler
{
    private readonly Dictionary<string, ICommand> _commands = new Dictionary<string, ICommand>();

    public void Register(string commandName, ICommand command)
    {
        _commands[commandName] = command;
    }

    public void Unregister(string commandName)
    {
        _commands.Remove(commandName);
    }

    public bool Execute(string commandName)
    {
        ICommand command;
        if (!_commands.TryGetValue(commandName, out command))
        {
            return false;
        }
        command.Execute();
        return true;
    }
}
