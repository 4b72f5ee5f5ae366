using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal abstract class ServiceRequestBase2 : IServiceRequest, IPhotonOperation
{
    protected readonly ServiceBehaviour serviceBehaviour;

    private readonly int _maxRetries;
    private IServiceFailedAnswer _answer;
    private int _retries;

    protected ServiceRequestBase2(string errorTitle, string errorBody, int maxRetries)
    {
        serviceBehaviour = new ServiceBehaviour(errorTitle, errorBody);
        _maxRetries = maxRetries;
    }

    public abstract void Execute();

    public virtual bool RequiresAuthentication()
    {
        return false;
    }

    protected abstract byte GetOperationCode();

    protected abstract byte GetDefaultKind();

    protected virtual OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>();
        return request;
    }

    protected abstract void HandleResponse(OperationResponse response);

    protected IServiceFailedAnswer GetStoredAnswer()
    {
        return _answer;
    }

    protected void SetStoredAnswer(IServiceFailedAnswer answer)
    {
        _answer = answer;
    }

    protected virtual void OnRequestFailed(Exception exception)
    {
        if (_answer == null || _answer.failed == null)
        {
            Utility.Console.LogException(exception);
        }
        serviceBehaviour.Failed(exception, _answer, false);
    }

    bool IPhotonOperation.IsConnected()
    {
        return RequiresAuthentication();
    }

    OperationRequest IPhotonOperation.CreateRequest()
    {
        OperationRequest request = CreateRequest();
        if (request.Parameters == null)
        {
            request.Parameters = new Dictionary<byte, object>();
        }
        return request;
    }

    void IPhotonOperation.HandleResponse(OperationResponse response)
    {
        _retries = 0;
        try
        {
            HandleResponse(response);
        }
        catch (Exception exception)
        {
            OnRequestFailed(exception);
        }
    }

    void IPhotonOperation.HandleError(Exception exception)
    {
        if (_retries < _maxRetries)
        {
            _retries++;
            Execute();
            return;
        }
        _retries = 0;
        OnRequestFailed(exception);
    }

    void IPhotonOperation.HandleResult(bool succeeded, Exception exception)
    {
        if (!succeeded)
        {
            ((IPhotonOperation)this).HandleError(exception);
        }
    }
}
