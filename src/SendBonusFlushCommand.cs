/*
 * Command that takes a Boolean through Inject and, on Execute, records a game result of true in
 * Lobby, sends a BonusFlushRequest network event with an empty SerializableBase, then switches the
 * player session to build mode with that Boolean.
 */
using System;
using Svelto.Command;
using Svelto.IoC;

internal sealed class SendBonusFlushCommand : Svelto.Command.IInjectableCommand<Boolean>, ICommand
{
    Boolean wasPlayerInitiated;

    [Inject]
    internal GameModeProvider PlayerSession { private get; set; }

    [Inject]
    internal NetworkEventSender EventBus { private get; set; }

    [Inject]
    internal GameStateService Lobby { private get; set; }

    public ICommand Inject(Boolean b)
    {
        wasPlayerInitiated = b;

        return this;
    }

    public void Execute()
    {
        Lobby.RecordGameResult(true);

        EventBus.SendEvent(NetworkEvents.NetworkEvent.BonusFlushRequest, new SerializableBase());

        PlayerSession.SwitchToBuildMode(wasPlayerInitiated);
    }
}
