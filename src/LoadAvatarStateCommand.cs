using Svelto.Command;
using Svelto.IoC;

internal sealed class LoadAvatarStateCommand : ICommand
{
    [Inject]
    internal AvatarSelectionPresenter2 AvatarSelection { private get; set; }

    public void Execute()
    {
        AvatarSelection.LoadAvatarState();
    }
}
