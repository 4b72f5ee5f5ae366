using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal abstract class bum
{
    private Action<Exception> _onError;

    public abstract SocialEventCode GetEventCode();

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
