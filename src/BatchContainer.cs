using System.Collections.Generic;

internal sealed class BatchContainer
{
    private readonly List<ItemGroup> _levelsToLoad;

    public BatchContainer(List<ItemGroup> levelsToLoad)
    {
        _levelsToLoad = levelsToLoad;
    }

    public List<ItemGroup> GetLevelsToLoad()
    {
        return _levelsToLoad;
    }
}
