// Stand-in for the engine's Ping: there is no network, so a ping never gets an answer.
namespace UnityEngine
{
    public sealed class Ping
    {
        public Ping(string address)
        {
        }

        public bool isDone
        {
            get { return false; }
        }
    }
}
