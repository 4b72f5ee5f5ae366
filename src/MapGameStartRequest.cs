/*
 * Service request that finds the scene's MapBasedAudioEvents and answers with its GameStart
 * string. If none exists, it reports a failure through the answer's failed callback when one is
 * set.
 */
using System;
using Simulation;
using Svelto.ServiceLayer;

internal sealed class MapGameStartRequest : IAnswerOnComplete<string>, IMapAudioRequest, IServiceRequest
{
    IServiceAnswer<string> _answer;

    public void Execute()
    {
        MapBasedAudioEvents audioEvents = UnityEngine.Object.FindObjectOfType<MapBasedAudioEvents>();

        if (audioEvents == null)
        {
            // If there is no answer or no failed callback, the missing-object case returns without
            // reporting anything.
            if (_answer != null && _answer.failed != null)
            {
                ServiceBehaviour behaviour = new ServiceBehaviour(StringResolver.ResolveString(1518553057), StringResolver.ResolveString(1518553053));
                behaviour.exceptionThrown = new Exception(StringResolver.ResolveString(1518553015));
                _answer.failed(behaviour);
            }
        }
        else
        {
            _answer.succeed(audioEvents.GameStart);
        }
    }

    public IServiceRequest SetAnswer(IServiceAnswer<string> answer)
    {
        _answer = answer;
        return this;
    }
}
