/*
 * Forwards a PlayerBuffsPacket's slot and buffs to the injected dispatcher's ApplyBuffs. Inject
 * must supply the packet before Execute runs.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class ForwardCommand : IInjectableCommand<object>, IInjectableCommand
{
    void ICommand.Execute()
    {
        Processor.ApplyBuffs(_message.GetSlot(), _message.GetBuffs());
    }

    [Inject]
    public CommandDispatcher Processor {private get; set;}

    public ICommand Inject(object commandData)
    {
        _message = commandData as PlayerBuffsPacket;
        return this;
    }

    PlayerBuffsPacket _message;
}
