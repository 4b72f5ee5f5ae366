/// <summary>
/// Injected command that colours one cube by who owns it. Inject keeps its argument as
/// CubeCommandData, or null for any other type, and must run before Execute. Execute asks the
/// injected ITargetRegistry whether the owner id is a Player target. It then sets that cube's
/// material to the store's player material if so, and to its enemy material otherwise.
/// </summary>
internal sealed class PlayerCubeCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand {
    private CubeCommandData commandData;
    private ITargetRegistry ownershipChecker;
    private CubeMaterialStore cubeStore;
    [Svelto.IoC.Inject]
    internal ITargetRegistry CubeOwnershipChecker {
        private get {
            return ownershipChecker;
        }
        set {
            ownershipChecker = value;
        }
    }
    [Svelto.IoC.Inject]
    internal CubeMaterialStore CubeStore {
        private get {
            return cubeStore;
        }
        set {
            cubeStore = value;
        }
    }
    public Svelto.Command.ICommand Inject(object data) {
        commandData = data as CubeCommandData;
        return this;
    }
    public void Execute() {
        if (CubeOwnershipChecker.IsTargetOfType(TargetType.Player, commandData.ownerId)) {
            CubeStore.SetCubeMaterial(commandData.cubeId, CubeStore.GetPlayerMaterial());
        } else {
            CubeStore.SetCubeMaterial(commandData.cubeId, CubeStore.GetEnemyMaterial());
        }
    }
}
