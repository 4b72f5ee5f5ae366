// Stand-in for the engine's NetworkView: an object's legacy network view, kept as its id; calls sent through it go nowhere, as there is no network.
namespace UnityEngine
{
    public class NetworkView : Behaviour
    {
        public NetworkViewID viewID { get; set; }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
        }
    }
}
