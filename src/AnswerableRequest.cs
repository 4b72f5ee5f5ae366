/*
 * Subclasses turn an OperationResponse into T, and the result then reaches the stored answer's
 * succeed callback; if parsing throws, the exception goes to OnRequestFailed instead.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal abstract class AnswerableRequest<T> : ServiceRequestBase2, IAnswerOnComplete<T>
{
    protected abstract T ParseResponse(OperationResponse operationResponse);

    public AnswerableRequest(string name, string controller, int operationID) : base(name, controller, operationID)
    {
    }

    public IServiceAnswer<T> GetAnswer()
    {
        // The as cast gives null rather than throwing when the stored answer is not an
        // IServiceAnswer<T>.
        return (object)GetStoredAnswer() as IServiceAnswer<T>;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<T> answer)
    {
        SetStoredAnswer(answer);
        return this;
    }

    protected override void HandleResponse(OperationResponse operationResponse)
    {
        T result = default(T);
        try
        {
            result = ParseResponse(operationResponse);
        }
        catch (Exception exception)
        {
            OnRequestFailed(exception);
            return;
        }
        // With no answer or no succeed callback, the parsed result is dropped.
        if (GetAnswer() != null && GetAnswer().succeed != null)
        {
            GetAnswer().succeed(result);
        }
    }
}
