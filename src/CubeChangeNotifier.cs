using System;
using Svelto.DataStructures;

internal sealed class CubeChangeNotifier
{
    private Action<FasterList<InventoryItem>> _onLoadingFinished = delegate { };

    public void RegisterLoadingFinishedCallback(Action<FasterList<InventoryItem>> callback)
    {
        _onLoadingFinished += callback;
    }

    public void NotifyLoadingFinished(FasterList<InventoryItem> cubes)
    {
        _onLoadingFinished(cubes);
    }
}
