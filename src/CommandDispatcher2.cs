using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class CommandDispatcher2 : NetworkEventDispatcher2
{
    private readonly Dictionary<object, List<ICommand>> _commands = new Dictionary<object, List<ICommand>>();
    private readonly Dictionary<object, List<ICommand>> _asyncCommands = new Dictionary<object, List<ICommand>>();

    public void Dispatch<T>(T key, ICommand command)
    {
        Add(_commands, key, command);
    }

    public void DispatchAsync<T>(T key, ICommand command)
    {
        Add(_asyncCommands, key, command);
    }

    public void Broadcast<T>(T key)
    {
        Broadcast(key, new object[0]);
    }

    public void Broadcast<T>(T key, object[] parameters)
    {
        List<ICommand> commands;
        if (_commands.TryGetValue(key, out commands))
        {
            ICommand[] snapshot = commands.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                Run(snapshot[i], parameters);
            }
        }
        if (_asyncCommands.TryGetValue(key, out commands) && commands.Count > 0)
        {
            TaskRunner.Instance.Run(RunNextFrame(commands.ToArray(), parameters));
        }
    }

    private static void Add(Dictionary<object, List<ICommand>> table, object key, ICommand command)
    {
        List<ICommand> commands;
        if (!table.TryGetValue(key, out commands))
        {
            commands = new List<ICommand>();
            table.Add(key, commands);
        }
        commands.Add(command);
    }

    private static IEnumerator RunNextFrame(ICommand[] commands, object[] parameters)
    {
        yield return null;
        for (int i = 0; i < commands.Length; i++)
        {
            Run(commands[i], parameters);
        }
    }

    private static void Run(ICommand command, object[] parameters)
    {
        if (parameters != null && parameters.Length > 0)
        {
            command = Inject(command, parameters);
        }
        command.Execute();
    }

    private static ICommand Inject(ICommand command, object[] parameters)
    {
        IMultiInjectableCommand multi = command as IMultiInjectableCommand;
        if (multi != null)
        {
            return multi.Inject(parameters);
        }
        object parameter = parameters[0];
        foreach (Type contract in command.GetType().GetInterfaces())
        {
            if (!contract.IsGenericType || contract.GetGenericTypeDefinition() != typeof(IInjectableCommand<>))
            {
                continue;
            }
            Type argument = contract.GetGenericArguments()[0];
            if (parameter == null ? !argument.IsValueType : argument.IsInstanceOfType(parameter))
            {
                MethodInfo inject = contract.GetMethod("Inject");
                return (ICommand)inject.Invoke(command, new object[] { parameter }) ?? command;
            }
        }
        return command;
    }
}
