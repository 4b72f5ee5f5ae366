/*
 * Service request that writes its injected flag to ClientCache.isReady, sets
 * ClientCache.isLoading, and calls the answer's succeed callback when one is present.
 */
using Svelto.ServiceLayer;

internal sealed class SetFlagRequest : IServiceRequest<bool>, BattleStatsRequest, IAnswerOnComplete, IServiceRequest
{
    bool _flag;
    IServiceAnswer _answer;

    public SetFlagRequest()
    {
        // If Inject is never called, Execute writes false.
        _flag = false;
    }

    public void Inject(bool flag)
    {
        _flag = flag;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        ClientCache.isReady = _flag;
        ClientCache.isLoading = true;

        if (_answer != null && _answer.succeed != null)
            _answer.succeed();
    }
}
