using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class LocalLoadHintFlagsRequest : LoadHintFlagsRequest
{
    private IServiceAnswer<List<byte>> _answer;

    public IServiceRequest SetAnswer(IServiceAnswer<List<byte>> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        List<byte> flags = HintFlagsStore.Load();
        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(flags);
        }
    }
}
