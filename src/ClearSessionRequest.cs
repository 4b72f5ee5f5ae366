/*
 * Service request whose Execute clears the shared SharedContext instance and then reports success
 * through the answer set by SetAnswer, if any.
 */
using Svelto.ServiceLayer;

internal sealed class ClearSessionRequest : buf, IAnswerOnComplete, IServiceRequest
{
    IServiceAnswer _answer;

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        _answer = answer;

        return this;
    }

    public void Execute()
    {
        SharedContext.GetInstance().Clear();

        NotifySuccess();
    }

    void NotifySuccess()
    {
        // SetAnswer is optional; without it Execute still clears the context but reports nothing.
        if (_answer != null)
        {
            _answer.succeed();
        }
    }
}
