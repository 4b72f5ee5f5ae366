using System;

internal sealed class UserSuspendedException : Exception
{
    public const string CODE_ERROR = "ERR_USER_SUSPENDED";

    public UserSuspendedException(string message) : base(string.Format("Error Code: {0}\n{1}", CODE_ERROR, message))
    {
    }
}
