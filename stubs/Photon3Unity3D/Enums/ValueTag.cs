// Stand-in wire encoding shared by the Photon client stand-in and the game server stand-in: the tag written before each encoded type.
namespace Photon.Enums
{
    public enum ValueTag : byte
    {
        Null = 0,
        Bool = 1,
        Byte = 2,
        SByte = 3,
        Short = 4,
        UShort = 5,
        Int = 6,
        UInt = 7,
        Long = 8,
        ULong = 9,
        Float = 10,
        Double = 11,
        Char = 12,
        String = 13,
        Array = 14,
        Dictionary = 15,
        Hashtable = 16,
        Object = 17,
        Custom = 18
    }
}
