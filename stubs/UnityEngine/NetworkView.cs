// Stand-in for the engine's NetworkView: an object's legacy network view, kept as its id; a call sent through it goes to the server over the engine's network, and a call from the server runs the method of that name marked [RPC] on the scripts of each view's object.
using System.Reflection;

namespace UnityEngine
{
    public class NetworkView : Behaviour
    {
        public NetworkViewID viewID { get; set; }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Network.Send(name, args);
        }

        internal static void Deliver(string name, object[] args)
        {
            foreach (NetworkView view in FindObjectsOfType<NetworkView>())
            {
                foreach (MonoBehaviour behaviour in view.GetComponents<MonoBehaviour>())
                {
                    foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (method.Name == name && method.IsDefined(typeof(RPC)) && method.GetParameters().Length == args.Length)
                        {
                            Messaging.Invoke(behaviour, method, args);
                        }
                    }
                }
            }
        }
    }
}
