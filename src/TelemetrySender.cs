using System;
using System.Collections.Generic;

internal sealed class TelemetrySender
{
    public sealed class Command
    {
        public enum AccessLevel
        {
            All,
            Moderator,
            Admin
        }

        public readonly string name;
        public readonly AccessLevel accessLevel;
        public readonly string description;
        public readonly Func<string, bool> handler;

        public Command(string commandName, AccessLevel level, string commandDescription, Func<string, bool> commandHandler)
        {
            name = commandName;
            accessLevel = level;
            description = commandDescription;
            handler = commandHandler;
        }
    }

    private readonly Dictionary<string, Command> _commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);
    private Command.AccessLevel _userAccessLevel = Command.AccessLevel.All;

    public void SetUserAccessLevel(Command.AccessLevel level)
    {
        _userAccessLevel = level;
    }

    public void RegisterCommand(string name, Command.AccessLevel level, string description, Func<string, bool> handler)
    {
        _commands[name] = new Command(name, level, description, handler);
    }

    public void UnregisterCommand(string name)
    {
        _commands.Remove(name);
    }

    public bool HasCommand(string name)
    {
        return _commands.ContainsKey(name);
    }

    public string GetDescription(string name)
    {
        Command command;
        return _commands.TryGetValue(name, out command) ? command.description : null;
    }

    public bool ExecuteCommand(string commandLine)
    {
        string name;
        string arguments;
        SplitCommand(commandLine, out name, out arguments);
        Command command;
        if (!_commands.TryGetValue(name, out command) || command.accessLevel > _userAccessLevel)
        {
            return false;
        }
        return command.handler(arguments);
    }

    public static void SplitCommand(string content, out string head, out string rest)
    {
        string text = (content ?? string.Empty).Trim();
        int space = text.IndexOf(' ');
        if (space < 0)
        {
            head = text;
            rest = string.Empty;
            return;
        }
        head = text.Substring(0, space);
        rest = text.Substring(space + 1).Trim();
    }
}
