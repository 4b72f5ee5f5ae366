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

    public void ryo(GameStateResult result)
    {
        SetGameResult(result);
    }

    public void ryo(bool leavingBattle)
    {
        if (leavingBattle)
        {
            SetGameResult(GameStateResult.Quit);
        }
    }

    public bool ryl()
    {
        return _hasResult;
    }

    public bool IsStatsScreenVisible()
    {
        return _hasResult;
    }

    public bool rym()
    {
        return _hasResult && _result != GameStateResult.Quit;
    }

    public int ryn()
    {
        return _hasResult ? (int)_result : -1;
    }
}
