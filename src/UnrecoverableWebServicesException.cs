using System;

namespace WebServices
{
    internal sealed class UnrecoverableWebServicesException : Exception
    {
        public const string CODE_ERROR = "ERR_WEB_SERVICES";

        public UnrecoverableWebServicesException(string message) : base(string.Format("Error Code: {0}\n{1}", CODE_ERROR, message))
        {
        }
    }
}
