using System;
using ExitGames.Client.Photon;

internal sealed class RequestHandler : IPhotonOperation
{
    private readonly IPhotonOperation _operation;
    private bool _finished;

    public RequestHandler(IPhotonOperation operation)
    {
        _operation = operation;
    }

    public bool IsConnected()
    {
        return _operation.IsConnected();
    }

    public OperationRequest CreateRequest()
    {
        return _operation.CreateRequest();
    }

    public void HandleResponse(OperationResponse response)
    {
        if (_finished)
        {
            return;
        }
        _finished = true;
        _operation.HandleResponse(response);
    }

    public void HandleError(Exception exception)
    {
        if (_finished)
        {
            return;
        }
        _finished = true;
        _operation.HandleError(exception);
    }

    public void HandleResult(bool succeeded, Exception exception)
    {
        if (succeeded == false)
        {
            HandleError(exception);
        }
    }
}
