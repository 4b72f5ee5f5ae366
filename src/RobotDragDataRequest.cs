/*
 * Service request that answers with the scene's RobotDragData and caches it in ClientCache so
 * later requests skip the scene search. If no such object exists, it logs the error and reports
 * the failure through its service behaviour.
 */
using System;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class RobotDragDataRequest : IAnswerOnComplete<RobotDragData>, IInjectableRobotRequest, IServiceRequest
{
    IServiceAnswer<RobotDragData> _answer;
    readonly ServiceBehaviour _serviceBehaviour;

    public RobotDragDataRequest()
    {
        _serviceBehaviour = new ServiceBehaviour(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518552909));
    }

    public IServiceRequest SetAnswer(IServiceAnswer<RobotDragData> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        // A cached value answers at once; only an empty cache triggers the scene search.
        if (ClientCache.dragData == null)
            LoadDragData();
        else
            _answer.succeed(ClientCache.dragData);
    }

    void LoadDragData()
    {
        // The cache is assigned even when nothing is found. A null result therefore leaves it
        // empty, and the next request searches the scene again.
        ClientCache.dragData = UnityEngine.Object.FindObjectOfType(typeof(RobotDragData)) as RobotDragData;

        if (ClientCache.dragData != null)
            _answer.succeed(ClientCache.dragData);
        else
            OnFailed(new Exception(StringResolver.ResolveString(1518552867)));
    }

    void OnFailed(Exception exception)
    {
        Utility.Console.LogError(StringResolver.ResolveString(1518552309) + exception.Message);
        _serviceBehaviour.Failed(exception, _answer, false);
    }
}
