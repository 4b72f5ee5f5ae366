namespace Svelto.PeersLinker
{
    public interface IPeer
    {
    }
}
