// Stand-in for the Photon client's OperationRequest: an operation code and its byte-keyed parameters.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationRequest
    {
        public byte OperationCode;

        public Dictionary<byte, object> Parameters;
    }
}
