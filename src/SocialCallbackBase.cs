using System;

internal abstract class SocialCallbackBase<T1, T2> : SocialEventHandlerBase
{
    private Action<T1, T2> _callback;

    public void SetCallBack(Action<T1, T2> callback)
    {
        _callback = callback;
    }

    protected void Invoke(T1 first, T2 second)
    {
        if (_callback != null)
        {
            _callback(first, second);
        }
    }
}
