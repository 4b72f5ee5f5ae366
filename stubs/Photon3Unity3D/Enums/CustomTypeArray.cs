// Stand-in wire encoding shared by the Photon client stand-in and the game server stand-in: an array of values of one custom type named only by its code, which a peer that registered the code receives as an array of that type (any other peer as an array of byte arrays).
namespace Photon.Enums
{
    public sealed class CustomTypeArray
    {
        public CustomTypeArray(byte code, byte[][] items)
        {
            Code = code;
            Items = items;
        }

        public byte Code { get; private set; }

        public byte[][] Items { get; private set; }
    }
}
