/*
 * Base for Photon event handlers: Dispatch runs HandleEvent and sends any exception to the single
 * error handler, rethrowing it when none is set.
 */
using Svelto.ES.Legacy;
using System;

internal abstract class PhotonEventHandler {
    event System.Action<System.Exception> errorHandler;

    public abstract int GetHandledEventCode();

    public void Dispatch(ExitGames.Client.Photon.EventData eventData) {
        try {
            HandleEvent(eventData);
        }

        catch (Exception e) {
            ReportError(e);
        }
    }

    protected abstract void HandleEvent(ExitGames.Client.Photon.EventData eventData);

    public void SetErrorHandler(System.Action<System.Exception> handler) {
        // Assignment replaces any earlier handler rather than adding another one.
        errorHandler = handler;
    }

    protected void ReportError(System.Exception exception) {
        if (errorHandler != null)
            errorHandler(exception);
        else
            throw exception;
    }
}
