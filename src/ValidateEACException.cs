using System;

internal sealed class ValidateEACException : Exception
{
    public const string CODE_ERROR = "ERR_VALIDATE_EAC";

    public ValidateEACException(string message) : base(string.Format("Error Code: {0}\n{1}", CODE_ERROR, message))
    {
    }
}
