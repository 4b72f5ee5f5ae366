internal sealed class FloatObserver : Svelto.Observer.IntraNamespace.Observer<float>
{
    public FloatObserver(FloatObservable observable) : base(observable)
    {
    }
}
