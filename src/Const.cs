internal static class Const
{
    internal static class NetworkEvents
    {
        public const string EVENT_ROUTER_IDENTIFIER = "EVENT_ROUTER_IDENTIFIER";
        public const string SERVICE_REQUEST_INIT = "SERVICE_REQUEST_INIT";
    }
}
