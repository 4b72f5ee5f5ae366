using System;

internal abstract class PhotonCallbackEventHandler<T> : PhotonEventHandler
{
    private Action<T> _callback;

    public void OnResponse(Action<T> callback)
    {
        _callback = callback;
    }

    protected void achm(T value)
    {
        if (_callback != null)
        {
            _callback(value);
        }
    }
}
