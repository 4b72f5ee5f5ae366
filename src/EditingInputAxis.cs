/// <summary>
/// Build-mode input actions with implicit ordinals, from ROTATE_CUBE at 0 to PURCHASE_CRATES at 12.
/// </summary>
public enum EditingInputAxis
{
    ROTATE_CUBE,
    QUIT,
    MIRROR_MODE,
    MOVE_MIRROR_LINE,
    NUDGE_ROBOT_X,
    NUDGE_ROBOT_Y,
    NUDGE_ROBOT_Z,
    MULTIPLIER,
    CUBE_MANIPULATOR,
    PAINT_APPLICATOR,
    CENTRE_ROBOT,
    PURCHASE_PREMIUM,
    PURCHASE_CRATES
}
