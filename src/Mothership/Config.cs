namespace Mothership
{
    internal static class Config
    {
        public const string PAYMENT_SERVICE_URL = "PaymentServiceURL";
        public const string TOKEN_REQUEST_URL = "RequestToken";
    }
}
