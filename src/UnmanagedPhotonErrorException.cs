using System;

internal sealed class UnmanagedPhotonErrorException : Exception
{
    public const string CODE_ERROR = "ERR_UNMANAGED_PHOTON";

    public UnmanagedPhotonErrorException(string message) : base(string.Format("Error Code: {0}\n{1}", CODE_ERROR, message))
    {
    }
}
