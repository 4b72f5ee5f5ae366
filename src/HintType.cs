/// <summary>
/// Identifies hint triggers with implicit ordinals, from Always at 0 to
/// AttemptPlaceCube_MaxWeaponCategories at 40. Not_Used at 26, REDUNDANT_ActivateWithNoPilotSeat at
/// 30 and Not_Used2 at 39 keep later values in place. Deleting any of them renumbers every member
/// after it.
/// </summary>
public enum HintType
{
    Always,
    CharacterMove,
    CharacterJump,
    CharacterCrouch,
    MoveMouseToLook,
    EnterSimulation,
    ReturnToWorkshop,
    MachineMove,
    DriverSeatIsPlaced,
    DriverSeatIsDeleted,
    OpenCubeSelector,
    PlaceAnyCube,
    DeleteAnyCube,
    RotateCube,
    SelectRotateableCube,
    SelectNonRotateableCube,
    AttemptPlaceCube_NoneLeft,
    ShootWeapon,
    CauseDamage,
    MotherShipAfterEarnRPInSim,
    PlayerIsShot,
    OpenDepot,
    OpenTechTree,
    OwnLevelPoint,
    SelfShown,
    RepairRobot,
    Not_Used,
    OpenGarage,
    OpenGalaxyShop,
    PurchaseCube,
    REDUNDANT_ActivateWithNoPilotSeat,
    OpenTopBar,
    CloseTopBar,
    SelectACube,
    AttemptPlaceCube_MultipleGunTypes,
    DisconnectedFunctionalCubes,
    AttemptEditDamagedMachine,
    ShowCursorInBuildMode,
    EnterBuildMode,
    Not_Used2,
    AttemptPlaceCube_MaxWeaponCategories,
    Nothing = Always
}
