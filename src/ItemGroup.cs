using System.Collections.Generic;

internal sealed class ItemGroup
{
    private readonly int _startLevel;
    private readonly List<ItemEntry2> _levels;

    public ItemGroup(int startLevel, List<ItemEntry2> levels)
    {
        _startLevel = startLevel;
        _levels = levels;
    }

    public int GetStartLevel()
    {
        return _startLevel;
    }

    public List<ItemEntry2> GetLevels()
    {
        return _levels;
    }
}
