using System;
using ExitGames.Client.Photon;

internal abstract class GuardedEventHandler
{
    private Action<Exception> _onError;

    protected abstract void HandleEvent(EventData eventData);

    public void SetErrorHandler(Action<Exception> onError)
    {
        _onError = onError;
    }

    public void Dispatch(EventData eventData)
    {
        try
        {
            HandleEvent(eventData);
        }
        catch (Exception exception)
        {
            if (_onError == null)
            {
                throw;
            }
            _onError(exception);
        }
    }
}
