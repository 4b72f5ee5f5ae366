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

    public bool IsSuccess()
    {
        return _success;
    }

    public bool HasMessage()
    {
        return !string.IsNullOrEmpty(_message);
    }

    public string GetMessageText()
    {
        return _message;
    }

    public float GetMessageDuration()
    {
        return _messageDuration;
    }

    public string GetErrorText()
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
