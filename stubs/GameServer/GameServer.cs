// Stand-in for the game's server: listens on 127.0.0.1 at the GAME_SERVER_ADDRESS setting and answers each operation with success (or the return code kept for it) and the parameters that responses.json beside it keeps for the operation code, in the table of the application that the client names on connecting when the file has one, then sends the events that the file keeps under "<code> events" for that operation.
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using ExitGames.Client.Photon;
using Photon.Enums;

public sealed class GameServer : LoopbackServer<ResponseTable>
{
    public const string ResponsesFileName = "responses.json";

    private readonly string _responsesPath;

    public GameServer() : this(null, null)
    {
    }

    public GameServer(string address, string responsesPath) : base("GameServer", GameServerSetting.Parse(address ?? GameServerSetting.Address))
    {
        _responsesPath = responsesPath ?? Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), ResponsesFileName);
    }

    protected override ResponseTable LoadData()
    {
        return ResponseTable.Load(_responsesPath);
    }

    protected override void Serve(NetworkStream stream, ResponseTable responses)
    {
        while (true)
        {
            object[] message = Protocol.ReadFrame(stream);
            if (message == null)
            {
                return;
            }
            switch ((MessageKind)(byte)message[0])
            {
                case MessageKind.OperationRequest:
                    byte operationCode = (byte)message[1];
                    Protocol.WriteFrame(stream, new object[] { (byte)MessageKind.OperationResponse, operationCode, responses.ReturnCodeFor(operationCode), null, responses.AnswerTo(operationCode, (Dictionary<byte, object>)message[2]) });
                    foreach (KeyValuePair<byte, Dictionary<byte, object>> sent in responses.EventsAfter(operationCode, (Dictionary<byte, object>)message[2]))
                    {
                        Protocol.WriteFrame(stream, new object[] { (byte)MessageKind.Event, sent.Key, sent.Value });
                    }
                    break;
                case MessageKind.Application:
                    responses = responses.For((string)message[1]);
                    break;
                case MessageKind.Ping:
                    Protocol.WriteFrame(stream, new object[] { (byte)MessageKind.Pong, message[1] });
                    break;
            }
        }
    }
}
