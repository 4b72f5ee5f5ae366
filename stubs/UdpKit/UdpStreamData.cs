// Stand-in for UdpKit's UdpStreamData: the bytes of one block received on a stream channel.
namespace UdpKit
{
    public class UdpStreamData
    {
        public byte[] Data { get; set; }
    }
}
