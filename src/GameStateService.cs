using Simulation;

internal sealed class GameStateService
{
    private GameStateResult _result;
    private bool _hasResult;

    public void SetGameResult(GameStateResult result)
    {
        if (_hasResult == false)
        {
            _result = result;
            _hasResult = true;
        }
    }

    public void RecordGameResult(GameStateResult result)
    {
        SetGameResult(result);
    }

    public void RecordGameResult(bool leavingBattle)
    {
        if (leavingBattle)
        {
            SetGameResult(GameStateResult.Quit);
        }
    }

    public bool HasGameResult()
    {
        return _hasResult;
    }

    public bool IsStatsScreenVisible()
    {
        return _hasResult;
    }

    public bool HasFinishedGame()
    {
        return _hasResult && _result != GameStateResult.Quit;
    }

    public int GetResultCode()
    {
        return _hasResult ? (int)_result : -1;
    }
}
