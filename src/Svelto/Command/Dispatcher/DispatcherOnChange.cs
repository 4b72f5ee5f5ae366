using System.Collections.Generic;

public class DispatcherOnChange<S, T> : Dispatcher<S, T>
{
    T _value;

    public DispatcherOnChange(S sender) : base(sender)
    {
    }

    public T value
    {
        get { return _value; }
        set
        {
            if (!EqualityComparer<T>.Default.Equals(_value, value))
            {
                _value = value;
                Dispatch(ref value);
            }
        }
    }
}
