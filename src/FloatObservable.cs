/*
 * A concrete, non-generic Svelto observable carrying float values.
 */
using Svelto.Observer;

internal sealed class FloatObservable : global::Svelto.Observer.Observable<float>
{
}
