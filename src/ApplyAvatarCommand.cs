using Svelto.Command;
using Svelto.IoC;

internal sealed class ApplyAvatarCommand : ICommand
{
    private AimState _avatarState;
    private SyncRequestData _customAvatarData;

    [Inject]
    internal AvatarSelectionPresenter AvatarPresenter { private get; set; }

    public ICommand InjectAvatarSelection(AimState avatarState, SyncRequestData customAvatarData)
    {
        _avatarState = avatarState;
        _customAvatarData = customAvatarData;
        return this;
    }

    public void Execute()
    {
        AvatarPresenter.ApplyAvatar(_avatarState, _customAvatarData);
    }
}
