// Stand-in for the Photon client's EventData: an event code and its byte-keyed parameters, sent by the server unasked.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;

        public Dictionary<byte, object> Parameters;

        public object this[byte key]
        {
            get
            {
                object value;
                Parameters.TryGetValue(key, out value);
                return value;
            }
            set
            {
                Parameters[key] = value;
            }
        }

        public override string ToString()
        {
            return string.Format("Event {0}.", Code);
        }
    }
}
