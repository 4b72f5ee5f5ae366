using System;

internal class EffectsPool : IEffectsPool
{
    private string _address;
    private int _port;
    private string _gameGuid;
    private DateTime _startTime;

    public void SetServer(string address, int port, string gameGuid)
    {
        _address = address;
        _port = port;
        _gameGuid = gameGuid;
        _startTime = DateTime.UtcNow;
    }

    public string GetAddress()
    {
        return _address;
    }

    public int GetPort()
    {
        return _port;
    }

    public string GetClientId()
    {
        return _gameGuid;
    }

    public string GetGameGuid()
    {
        return _gameGuid;
    }

    public DateTime GetServerSetTime()
    {
        return _startTime;
    }
}
