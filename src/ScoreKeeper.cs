internal sealed class ScoreKeeper
{
    private static int _playerId;
    private static int _userId;
    private static bool _vibration;
    private static bool _fullscreen;
    private static string _playerName;
    private static string _languageCode;

    private int _pendingResults;

    public static void SetPlayerId(int playerId)
    {
        _playerId = playerId;
    }

    public static void SetUserId(int userId)
    {
        _userId = userId;
    }

    public static void SetVibration(bool vibration)
    {
        _vibration = vibration;
    }

    public static void SetFullscreen(bool fullscreen)
    {
        _fullscreen = fullscreen;
    }

    public static void SetPlayerName(string playerName)
    {
        _playerName = playerName;
    }

    public static void SetLanguageCode(string languageCode)
    {
        _languageCode = languageCode;
    }

    public bool HasPendingResults()
    {
        return _pendingResults > 0;
    }

    public bool ConsumePendingResult()
    {
        if (_pendingResults > 0)
        {
            _pendingResults--;
        }
        return true;
    }
}
