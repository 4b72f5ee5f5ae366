/// <summary>
/// Error codes with explicit values in no particular order. Reordering the members keeps their
/// numbers, but casting an unlisted int gives an unnamed value.
/// </summary>
public enum CODEERROR
{
    VALIDATE_EAC_EXCEPTION = 4747,
    CHECK_GAME_EXCEPTION = 2323,
    EAC_EXCEPTION = 1717,
    DUPLICATE_LOGIN = 3636,
    USER_SUSPENDED = 1212,
    IMPOSSIBLE_TO_CONNECT = 3131,
    MAINTENANCE = 6623,
    UNKOWN_ERROR = 6622,
    UNRECOVERABLE_ERROR = 5511,
    CONNECTION_EXCEPTION = 2211
}
