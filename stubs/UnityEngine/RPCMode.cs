// Stand-in for the engine's RPCMode: who a legacy network call goes to.
namespace UnityEngine
{
    public enum RPCMode
    {
        Server = 0
    }
}
