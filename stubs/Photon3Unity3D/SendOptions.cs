// Stand-in for the Photon client's SendOptions: whether an operation is sent reliably, on which channel, and encrypted.
namespace ExitGames.Client.Photon
{
    public struct SendOptions
    {
        public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };

        public static readonly SendOptions SendUnreliable = new SendOptions { Reliability = false };

        public bool Reliability;

        public byte Channel;

        public bool Encrypt;
    }
}
