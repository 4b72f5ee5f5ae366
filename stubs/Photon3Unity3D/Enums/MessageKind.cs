// Stand-in wire encoding shared by the Photon client stand-in and the game server stand-in: the kind of each framed message.
namespace Photon.Enums
{
    public enum MessageKind : byte
    {
        OperationRequest = 1,
        OperationResponse = 2,
        Event = 3,
        Ping = 4,
        Pong = 5,
        Application = 6
    }
}
