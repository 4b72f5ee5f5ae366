internal sealed class ServiceResponse
{
    private readonly bool _success;
    private readonly string _message;
    private readonly float _messageDuration;
    private readonly string _errorText;
    private readonly string _displayText;
    private readonly string _payload;

    public ServiceResponse(bool success, string message, float messageDuration, string errorText, string displayText, string payload)
    {
        _success = success;
        _message = message;
        _messageDuration = messageDuration;
        _errorText = errorText;
        _displayText = displayText;
        _payload = payload;
    }

    public bool ivx()
    {
        return _success;
    }

    public bool iwb()
    {
        return !string.IsNullOrEmpty(_message);
    }

    public string iwf()
    {
        return _message;
    }

    public float iwd()
    {
        return _messageDuration;
    }

    public string ivz()
    {
        return _errorText;
    }

    public string GetDisplayText()
    {
        return _displayText;
    }

    public string GetPayload()
    {
        return _payload;
    }
}
