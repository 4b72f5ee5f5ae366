/*
 * Observable of integers that adds nothing to the Observable<int> base type.
 */
using Svelto.Observer;

sealed class IntObservable2 : Observable<int>
{
}
