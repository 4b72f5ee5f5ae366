using Svelto.Command;
using Svelto.IoC;

sealed class PlayerRegistrationCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    PlayerRegistrationData _registration;

    [Inject] public ITargetRegistry TargetRegistry  { private get; set; }
    [Inject] public MachineSpawner3 MachineSpawner  { private get; set; }
    [Inject] public CommandBuilder  CommandBuilder  { private get; set; }
    [Inject] public SceneEvents     SceneEvents     { private get; set; }
    [Inject] public SyncTicker      SyncTicker      { private get; set; }
    [Inject] public MachineUpdaterRegistry MachineUpdaters { private get; set; }

    public ICommand Inject(object data)
    {
        _registration = data as PlayerRegistrationData;

        return this;
    }

    public void Execute()
    {
        bool isLocal = _registration.playerName == Authentication.User.Instance().Username;
        MachineContext machine = MachineSpawner.GetMachine(_registration.playerName);
        if (isLocal)
            TargetRegistry.SetLocalPlayerId(_registration.playerId);

        CommandBuilder.Build<RegisterPlayerMachineCommand>().syo(_registration.playerId, _registration.team, _registration.playerName, machine).Execute();
        SceneEvents.MachineRegistered(_registration.playerName, _registration.playerId);

        if (!isLocal)
        {
            RemoteMachineUpdater updater = new RemoteMachineUpdater(machine.trackedItems[0].primaryRigidbody);
            MachineUpdaters.SetUpdater(_registration.playerId, updater);
            SyncTicker.Add(updater);
        }
    }
}
