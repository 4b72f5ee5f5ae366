namespace Svelto.Observer
{
    public class Observable<DispatchType> : IObservable<DispatchType>
    {
        public event ObserverAction<DispatchType> Notify;

        public void Dispatch(ref DispatchType parameter)
        {
            ObserverAction<DispatchType> notify = Notify;

            if (notify != null)
            {
                notify(ref parameter);
            }
        }
    }
}
