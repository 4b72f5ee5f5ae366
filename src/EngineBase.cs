using System;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

internal abstract class EngineBase
{
    private Action<Exception> _onError;

    public abstract ChatEventCode EventCode();

    protected abstract void OnEventReceived(EventData eventData);

    public void SetErrorHandler(Action<Exception> onError)
    {
        _onError = onError;
    }

    public void Dispatch(EventData eventData)
    {
        try
        {
            OnEventReceived(eventData);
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
