// Stand-in for Bolt's IProtocolToken: the user data that may travel with a connection request.
namespace Bolt
{
    public interface IProtocolToken
    {
    }
}
