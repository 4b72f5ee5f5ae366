using System;

internal sealed class EACException : Exception
{
    public const string CODE_ERROR = "ERR_EAC";

    public EACException(string message) : base(string.Format("Error Code: {0}\n{1}", CODE_ERROR, message))
    {
    }
}
