/*
 * Receives untyped message objects passed along a signal chain.
 */
namespace Svelto.SignalChain
{
    public interface IChainListener
    {
        void Listen(object message);
    }
}
