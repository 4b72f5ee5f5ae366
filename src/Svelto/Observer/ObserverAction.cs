/*
 * Callback taking the dispatched value by ref, so a handler's writes reach the caller's variable.
 */
namespace Svelto.Observer
{
    public delegate void ObserverAction<DispatchType>(ref DispatchType parameter);
}
