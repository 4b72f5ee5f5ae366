using Svelto.IoC;
using UnityEngine;

internal sealed class ServerTimeClientTicker : MonoBehaviour
{
    [Inject]
    internal IServerTimeClient ServerTimeClient { private get; set; }

    private void Update()
    {
        if (ServerTimeClient != null)
        {
            ServerTimeClient.Time += Time.deltaTime;
        }
    }
}
