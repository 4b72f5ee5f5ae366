using System;

public class Dispatcher<S, T>
{
    readonly S _sender;

    public event Action<S, T> subscribers;

    public Dispatcher(S sender)
    {
        _sender = sender;
    }

    public void Dispatch(ref T value)
    {
        Action<S, T> handlers = subscribers;
        if (handlers != null)
        {
            handlers(_sender, value);
        }
    }
}
