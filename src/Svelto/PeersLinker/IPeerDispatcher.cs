/*
 * Peer that raises a PeersLinker.NotificationDelegate notify event.
 */
namespace Svelto.PeersLinker
{
    public interface IPeerDispatcher : IPeer
    {
        event PeersLinker.NotificationDelegate notify;
    }
}
