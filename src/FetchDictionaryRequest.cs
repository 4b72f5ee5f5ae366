/*
 * Answers a repair-data request from memory. Execute builds a RepairDataAnswer, copies
 * GameCache.idMapping into its cubeReductionMap when the mapping exists, and hands the result to
 * the answer's succeed callback when one is set.
 */
using System.Collections.Generic;

using Svelto.ServiceLayer;

internal sealed class FetchDictionaryRequest : IAnswerOnComplete<RepairDataAnswer>, RepairDataRequest, IServiceRequest
{
    IServiceAnswer<RepairDataAnswer> _answer;

    public IServiceRequest SetAnswer(IServiceAnswer<RepairDataAnswer> answer)
    {
        _answer = answer;

        return this;
    }

    public void Execute()
    {
        RepairDataAnswer result = new RepairDataAnswer();

        if (GameCache.idMapping != null)
        {
            // A new Dictionary is built from the cached one, so a caller editing cubeReductionMap
            // does not change GameCache.idMapping.
            result.cubeReductionMap = new Dictionary<uint, uint>(GameCache.idMapping);
        }

        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(result);
        }
    }
}
