// Stand-in for the engine's NetworkConnectionError: why a legacy network connection failed.
namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError = 0,
        ConnectionFailed = 15
    }
}
