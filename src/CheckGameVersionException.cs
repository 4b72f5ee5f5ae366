using System;

internal sealed class CheckGameVersionException : Exception
{
    public const string CODE_ERROR = "ERR_GAME_VERSION";

    public CheckGameVersionException(string message) : base(string.Format("Error Code: {0}\n{1}", CODE_ERROR, message))
    {
    }
}
