using System;
using ExitGames.Client.Photon;

internal abstract class ObservableBase
{
    private Action<Exception> _onError;

    public abstract LoginResult GetState();

    protected abstract void HandleRoomEvent(EventData eventData);

    public void SetErrorHandler(Action<Exception> onError)
    {
        _onError = onError;
    }

    public void Dispatch(EventData eventData)
    {
        try
        {
            HandleRoomEvent(eventData);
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
