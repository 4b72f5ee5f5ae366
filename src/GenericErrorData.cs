using System;

public sealed class GenericErrorData
{
    public readonly string title;
    public readonly string body;
    public readonly string buttonText;
    public readonly string alternativeButtonText;
    public readonly Action onButton;
    public readonly Action onAlternativeButton;

    public GenericErrorData(string title, string body) : this(title, body, null, null, null, null)
    {
    }

    public GenericErrorData(string title, string body, string buttonText) : this(title, body, buttonText, null, null, null)
    {
    }

    public GenericErrorData(string title, string body, string buttonText, Action onButton) : this(title, body, buttonText, null, onButton, null)
    {
    }

    public GenericErrorData(string title, string body, string buttonText, string alternativeButtonText, Action onButton, Action onAlternativeButton)
    {
        this.title = title;
        this.body = body;
        this.buttonText = buttonText;
        this.alternativeButtonText = alternativeButtonText;
        this.onButton = onButton;
        this.onAlternativeButton = onAlternativeButton;
    }
}
