using System.Text;
using Xunit;

public class Murmur3Tests
{
    [Fact]
    public void HashesMatchTheReferenceVectors()
    {
        Assert.True(Murmur3.VerificationTest());
        byte[] hello = Encoding.ASCII.GetBytes("hello");
        Assert.Equal(0x248bfa47U, Murmur3.MurmurHash3_x86_32(hello, (uint)hello.Length, 0U));
    }
}
