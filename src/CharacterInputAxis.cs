/// <summary>
/// Character input axes and actions with implicit ordinals from 0 to 27. The loadout slot members
/// are consecutive, from SELECT_LOADOUT_SLOT_1 at 23 to SLOT_5 at 27, so inserting a member
/// anywhere before them shifts all five.
/// </summary>
public enum CharacterInputAxis
{
    HORIZONTAL,
    VERTICAL,
    JUMP,
    CROUCH,
    MOUSE_X,
    MOUSE_Y,
    FIRE_1,
    FIRE_2,
    ZOOM_IN_OUT,
    PULSE_AR,
    TOGGLE_LIGHT,
    SPOT,
    RELOAD,
    SELECT_CUBE,
    SHOW_SCORE,
    SHOW_MAP,
    MAP_PING_DANGER,
    MAP_PING_MOVE_HERE,
    MAP_PING_GOING_HERE,
    ACCEPT_SURRENDER,
    DECLINE_SURRENDER,
    OVERCLOCK_LEVEL_UP,
    OVERCLOCK_LEVEL_DOWN,
    SELECT_LOADOUT_SLOT_1,
    SELECT_LOADOUT_SLOT_2,
    SELECT_LOADOUT_SLOT_3,
    SELECT_LOADOUT_SLOT_4,
    SELECT_LOADOUT_SLOT_5
}
