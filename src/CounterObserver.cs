/*
 * Observer of Int32 values, bound to the given IntObservable2 through its base constructor.
 */
using System;

internal sealed class CounterObserver : Svelto.Observer.IntraNamespace.Observer<Int32>
{
    public CounterObserver(IntObservable2 register) : base(register) { }
}
