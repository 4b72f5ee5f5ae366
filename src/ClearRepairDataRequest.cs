using Svelto.ServiceLayer;

internal sealed class ClearRepairDataRequest : DarkenedPartsRequest
{
    private IServiceAnswer _answer;

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        GameCache.idMapping = null;
        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed();
        }
    }
}
