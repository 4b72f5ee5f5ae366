using System;
using ABTesting;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class CheckGameVersion
{
    public const string GameVersionResource = "dbu/Information/gameversion";

    public static readonly CheckGameVersion instance = new CheckGameVersion();

    public void CheckLatestBuild(IServiceRequestFactory requestFactory, Action<int, TestInfo> onVerified)
    {
        requestFactory.Create<iv>()
            .SetAnswer(new ServiceAnswer<(int buildNumber, TestInfo testInfo)>(latest => OnLatestBuild(latest.buildNumber, latest.testInfo, onVerified), OnCheckFailed))
            .Execute();
    }

    private static void OnLatestBuild(int latestBuild, TestInfo testInfo, Action<int, TestInfo> onVerified)
    {
        int clientBuild;
        if (TryGetClientBuild(out clientBuild) && clientBuild < latestBuild)
        {
            Utility.Console.LogException(new CheckGameVersionException("Client build " + clientBuild + " is older than the latest build " + latestBuild));
            return;
        }
        onVerified(latestBuild, testInfo);
    }

    private static void OnCheckFailed(ServiceBehaviour behaviour)
    {
        string reason = behaviour.exceptionThrown != null ? behaviour.exceptionThrown.Message : behaviour.errorBody;
        Utility.Console.LogException(new CheckGameVersionException(reason));
    }

    private static bool TryGetClientBuild(out int clientBuild)
    {
        TextAsset gameVersion = Resources.Load(GameVersionResource) as TextAsset;
        clientBuild = 0;
        return gameVersion != null && int.TryParse(gameVersion.text.Trim(), out clientBuild);
    }
}
