/*
 * Resets cached slot counts and deletes the local storage file, then reports through the answer
 * given to SetAnswer. SetAnswer has to be called before Execute for any callback to run.
 */
using System.IO;
using System.Collections.Generic;
using Svelto.ServiceLayer;

sealed class ClearProgressRequest : ServiceRequestBase, IAnswerOnComplete, IServiceRequest
{
    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        _CubeConnectionsRequestAnswer = answer;
        return this;
    }

    public void Execute()
    {
        // The cache gets a new empty dictionary instead of being cleared in place, so holders of
        // the old instance keep its contents.
        ClientCache.slotCounts = new Dictionary<UniqueSlotIdentifier, uint>();

        if (ClientCache.slotCounts.Count == 0)
        {
            string localStorageCubeConnectionPath = FileStorage.GetStoragePath();
            if (File.Exists(localStorageCubeConnectionPath))
            {
                File.Delete(localStorageCubeConnectionPath);
            }
        }

        // The success callback takes precedence. The failure callback, with its fixed
        // ServiceBehaviour, runs only when an answer exists but has no success callback.
        if (_CubeConnectionsRequestAnswer != null && _CubeConnectionsRequestAnswer.succeed != null)
        {
            _CubeConnectionsRequestAnswer.succeed();
        }
        else if (_CubeConnectionsRequestAnswer != null && _CubeConnectionsRequestAnswer.failed != null)
        {
            _CubeConnectionsRequestAnswer.failed(_CubeConnectionsRequestFailure);
        }
    }

    IServiceAnswer _CubeConnectionsRequestAnswer;
    readonly ServiceBehaviour _CubeConnectionsRequestFailure = new ServiceBehaviour(StringResolver.ResolveString(1518599864), StringResolver.ResolveString(1518552591));
}
