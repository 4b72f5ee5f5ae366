using Svelto.Command;

internal sealed class AudioCommand : IInjectableCommand<string>, ICommand
{
    private string _eventName;

    public ICommand Inject(string eventName)
    {
        _eventName = eventName;
        return this;
    }

    public void Execute()
    {
        if (!string.IsNullOrEmpty(_eventName))
        {
            Fabric.EventManager.Instance.PostEvent(_eventName);
        }
    }
}
