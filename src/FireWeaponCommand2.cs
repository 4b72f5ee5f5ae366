/*
 * Sends a machine state message to the network as a FireWeaponEffect event. Inject stores the
 * message and returns the command itself, so Inject must be called before Execute, which sends the
 * stored message through the injected NetworkEventSender.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class FireWeaponCommand2 : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    [Inject]
    public NetworkEventSender Network
    {
        private get
        {
            return _network;
        }

        set
        {
            _network = value;
        }
    }

    [Inject]
    public MachineRegistry Effects
    {
        private get
        {
            return _effects;
        }

        set
        {
            _effects = value;
        }
    }

    public ICommand Inject(object dependency)
    {
        // When the dependency is not a MachineStateMessage, the as cast leaves _message null, and
        // Execute then sends that null.
        _message = dependency as MachineStateMessage;
        return this;
    }

    public void Execute()
    {
        Network.SendEvent(NetworkEvents.NetworkEvent.FireWeaponEffect, _message);
    }

    MachineStateMessage _message;
    NetworkEventSender _network;
    MachineRegistry _effects;
}
