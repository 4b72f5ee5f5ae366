/*
 * Answers a loot request by passing a read-only dictionary built from ConfigurationHub.Machines to
 * the answer's success callback. SetAnswer must be called before Execute for anything to happen.
 */
using Svelto.ServiceLayer;
using Svelto.DataStructures;


internal sealed class LootService : ILootService, IAnswerOnComplete<ReadOnlyDictionary<string, MachineData>>
{
    private IServiceAnswer<ReadOnlyDictionary<string, MachineData>> _answer;

    public void Execute()
    {
        // With no answer or no success callback, Execute returns without doing anything.
        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(new ReadOnlyDictionary<string, MachineData>(ConfigurationHub.Machines));
        }
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ReadOnlyDictionary<string, MachineData>> answer)
    {
        _answer = answer;
        // Returns itself so the call can be chained straight into Execute.
        return this;
    }
}
