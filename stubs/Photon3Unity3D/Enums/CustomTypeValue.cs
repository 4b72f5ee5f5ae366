// Stand-in wire encoding shared by the Photon client stand-in and the game server stand-in: a value of a custom type named only by its code, as the game server stand-in sends it (a peer that registered the code receives it as that type, any other peer as its bytes).
namespace Photon.Enums
{
    public sealed class CustomTypeValue
    {
        public CustomTypeValue(byte code, byte[] data)
        {
            Code = code;
            Data = data;
        }

        public byte Code { get; private set; }

        public byte[] Data { get; private set; }
    }
}
