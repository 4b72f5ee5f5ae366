// Stand-in for Bolt's GlobalEventListener: a behaviour that, while enabled, receives the start, shutdown, disconnect and connect-failure callbacks of the in-process network.
using BoltInternal;
using UdpKit;
using UnityEngine;

namespace Bolt
{
    public class GlobalEventListener : MonoBehaviour
    {
        protected void OnEnable()
        {
            BoltCore.AddListener(this);
        }

        protected void OnDisable()
        {
            BoltCore.RemoveListener(this);
        }

        public virtual void BoltStartDone()
        {
        }

        public virtual void BoltShutdownBegin(AddCallback registerDoneCallback)
        {
        }

        public virtual void Disconnected(BoltConnection connection)
        {
        }

        public virtual void ConnectFailed(UdpEndPoint endpoint, IProtocolToken token)
        {
        }
    }
}
