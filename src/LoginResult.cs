/// <summary>
/// Login outcomes; the default value 0 is DuplicateLogin, not a success state.
/// </summary>
internal enum LoginResult
{
    DuplicateLogin,
    GameReady,
    ErrorJoiningQueue
}
