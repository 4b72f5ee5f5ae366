using System;

internal sealed class PhotonConnectionException : Exception
{
    public const string CODE_ERROR = "ERR_PHOTON_CONNECTION";

    public PhotonConnectionException(string message) : base(string.Format("Error Code: {0}\n{1}", CODE_ERROR, message))
    {
    }
}
