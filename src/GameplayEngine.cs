using Svelto.ES.Legacy;

internal sealed class GameplayEngine : IComponent
{
    public GameplayEngine(CommandBuilder commandBuilder, GameStateStore screenManager, WeaponInventory weaponInventory, GameModeAvailabilityChecker availabilityChecker, VehicleSpawner vehicleSpawner, MeleeSystem meleeSystem, DoorController doorController, JetpackSystem jetpackSystem)
    {
        CommandBuilder = commandBuilder;
        ScreenManager = screenManager;
        WeaponInventory = weaponInventory;
        AvailabilityChecker = availabilityChecker;
        VehicleSpawner = vehicleSpawner;
        MeleeSystem = meleeSystem;
        DoorController = doorController;
        JetpackSystem = jetpackSystem;
    }

    public CommandBuilder CommandBuilder { get; }
    public GameStateStore ScreenManager { get; }
    public WeaponInventory WeaponInventory { get; }
    public GameModeAvailabilityChecker AvailabilityChecker { get; }
    public VehicleSpawner VehicleSpawner { get; }
    public MeleeSystem MeleeSystem { get; }
    public DoorController DoorController { get; }
    public JetpackSystem JetpackSystem { get; }
}
