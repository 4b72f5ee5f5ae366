using System.Collections.Generic;

internal static class GameModeRegistry
{
    private static readonly Dictionary<GameModeType, GameModeBootstrapBase> _bootstraps = new Dictionary<GameModeType, GameModeBootstrapBase>();

    public static void six(GameModeType mode, GameModeBootstrapBase bootstrap)
    {
        _bootstraps[mode] = bootstrap;
    }

    public static GameModeBootstrapBase Get(GameModeType mode)
    {
        GameModeBootstrapBase bootstrap;
        return _bootstraps.TryGetValue(mode, out bootstrap) ? bootstrap : null;
    }
}
