/*
 * Command that plays teleport effects for the machine described by an injected TeleportMessage,
 * then reports that machine's id through the dispatcher.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class DispatchCommand : IInjectableCommand<object>
{
  private TeleportMessage _teleportMessage;

  public DispatchCommand()
  {
    
  }

  ICommand IInjectableCommand<object>.Inject(object value)
  {
    // A value that is not a TeleportMessage leaves the field null, so a TeleportMessage must be
    // injected before Execute runs.
    _teleportMessage = value as TeleportMessage;
    return this;
  }

  void ICommand.Execute()
  {
    Mover.PlayTeleportEffects(_teleportMessage.teleportActive, _teleportMessage.teleportMachineId, _teleportMessage.teleportOwnerId);
    int cachedObjectId = _teleportMessage.teleportMachineId;
    Dispatcher.Dispatch(ref cachedObjectId);
  }
  
  [Inject] internal TeleportEngine Mover { private get; set; }
  [Inject] internal CubePlacedObservable Dispatcher { private get; set; }
}
