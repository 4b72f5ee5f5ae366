using System;

namespace WebServices
{
    internal sealed class QuitDueToMaintenanceException : Exception
    {
        public const string CODE_ERROR = "ERR_MAINTENANCE";

        public QuitDueToMaintenanceException(string message) : base(string.Format("Error Code: {0}\n{1}", CODE_ERROR, message))
        {
        }
    }
}
