// Stand-in for the Photon client's custom-type delegates: turning a registered custom type into bytes and back.
namespace ExitGames.Client.Photon
{
    public delegate byte[] SerializeMethod(object customObject);

    public delegate object DeserializeMethod(byte[] serializedCustomObject);
}
